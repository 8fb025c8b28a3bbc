using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;

// Base of SynchronizedRemoteAPI: the server address, one cookie jar for every request, and the client certificate.
public class RemoteAPI
{
    private string _certFilePath;
    private X509Certificate2 _certificate;

    public RemoteAPI(string remoteUrl, string certFilePath)
    {
        RemoteUrl = remoteUrl;
        _certFilePath = certFilePath;
    }

    public string RemoteUrl { get; set; }

    public readonly CookieContainer Cookies = new CookieContainer();

    // The file (PEM or DER) is read on first need: ZombieServer writes it after the constructor and deletes it after gameOpen.
    public void SetCertificate(HttpWebRequest request)
    {
        if (_certificate == null && File.Exists(_certFilePath))
        {
            _certificate = new X509Certificate2(_certFilePath);
        }
        if (_certificate != null)
        {
            request.ClientCertificates.Add(_certificate);
        }
    }
}
