/*
 * Places a native web view over the screen rectangle between the leftTop and rightBottom markers
 * as sourceCamera sees them, and loads url. It also injects script so that page clicks call back
 * into Unity, and enabling or disabling the component shows or hides the view.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class UIWebViewer : MonoBehaviour {

    public string url;
    public Camera sourceCamera;
    public Transform leftTop;
    public Transform rightBottom;

    private WebViewObject webViewer;

    /// <summary>
    /// The view exists only after Start, so an enable before Start does nothing here.
    /// </summary>
    void OnEnable() {
        if (webViewer != null) {
            webViewer.SetVisibility(true);
        }
    }

    void OnDisable() {
        if (webViewer != null) {
            webViewer.SetVisibility(false);
        }
    }

    // Use this for initialization
    void Start() {
        Vector3 p1 = sourceCamera.WorldToScreenPoint(leftTop.position);
        Vector3 p2 = sourceCamera.WorldToScreenPoint(rightBottom.position);

        webViewer = gameObject.AddComponent<WebViewObject>();
        webViewer.Init((msg) => {
            Debug.Log(string.Format("CallFromJS[{0}]", msg));
        });
        // Margins are left, top, right and bottom in pixels, and screen y starts at the bottom, so
        // top is Screen.height - p1.y. Example: on an 800x600 screen with corners at (100,500) and
        // (700,100), all four margins are 100.
        webViewer.SetMargins((int)p1.x, (int)(Screen.height - p1.y), (int)(Screen.width - p2.x), (int)p2.y);
        webViewer.LoadURL(url);
        webViewer.SetVisibility(true);

        switch (Application.platform) {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.IPhonePlayer:
                // On macOS and iOS, this defines window.Unity.call, which reports a message by
                // adding and removing an iframe whose src is unity: plus the message.
                webViewer.EvaluateJS(
                    "window.addEventListener('load', function() {" +
                    "\twindow.Unity = {" +
                    "\t\tcall:function(msg) {" +
                    "\t\t\tvar iframe = document.createElement('IFRAME');" +
                    "\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
                    "\t\t\tdocument.documentElement.appendChild(iframe);" +
                    "\t\t\tiframe.parentNode.removeChild(iframe);" +
                    "\t\t\tiframe = null;" +
                    "\t\t}" +
                    "\t}" +
                "}, false);");
                break;
        }

        // After load, every page click calls Unity.call('clicked').
        webViewer.EvaluateJS(
        "window.addEventListener('load', function() {" +
        "\twindow.addEventListener('click', function() {" +
        "\t\tUnity.call('clicked');" +
        "\t}, false);" +
        "}, false);");
    }

    // Update is called once per frame
    void Update() {

    }
}
