using UnityEngine;
using System.Collections;

public class UIMainNotice : MonoBehaviour {
    public UILabel labelText;
    public UITexture texture;
    public UITweener tweenBG;
    public UITweener tweenMain;
    public UIDraggablePanel draggablePanel;

    private int _noticeIndex = 0;

    // Use this for initialization
    void Start() {
        // Shows the first notice while the background tween runs. The main panel tween is played
        // once the background tween finishes.
        StartCoroutine("NextNotice");

        tweenBG.eventReceiver = gameObject;
        tweenBG.callWhenFinished = "PlayMainTweenForward";
        tweenBG.Play(true);
    }

    IEnumerator NextNotice() {
        // Each call shows one notice and advances the index. When the list runs out, the panel
        // closes.
        if (_noticeIndex < ZombieServer.instance.noticeList.Count) {
            NoticeInfo info = ZombieServer.instance.noticeList[_noticeIndex];
            
            // Type 1 is text and shows the content. Any other type treats the content as an image
            // address to download.
            if (info.type == 1) {
                texture.gameObject.SetActive(false);
                labelText.gameObject.SetActive(true);
                labelText.text = info.content;
            }
            else {
                labelText.gameObject.SetActive(false);
                texture.gameObject.SetActive(true);

                // 이미지 다운로드 이벤트 동안엔 네트워크 대기를 표시
                ZombieServer.instance.isShowConnecting = true;

                // Start a download of the given URL
                WWW www = new WWW(info.content);

                // wait until the download is done
                yield return www;

                // Each read of www.texture makes a new texture, so it is read once.
                Texture2D image = www.texture;
                if (image != null) {
                    // texture의 특성상 같은 texture를 사용하는 여러개의 객체가 있을 경우 
                    // 새로운 texture를 전용 material에 지정하게 되면 같이 참조하는 모든 객체의 texture가 변경됨
                    // 정상적으로는 Asset에 지정된 material의 playmode에서의 참조 texture도 바뀌어야하지만 실제 테스트 해보니 변경되지 않음
                    // 따라서 전용 material을 생성해서 새로운 texture로 교체하고 다른 대상the texture에 영향이 가지 않도록함
                    Material material = new Material(texture.material);
                    texture.material = material;
                    material.mainTexture = image;
                    // Scales the widget to the image's pixel size, so a 512 by 256 image gives a
                    // scale of 512, 256, 1.
                    texture.cachedTransform.localScale = new Vector3(material.mainTexture.width, material.mainTexture.height, 1);
                }
                www.Dispose();
                
                ZombieServer.instance.isShowConnecting = false;
            }

            // Moves the scroll panel back to the top for each new notice.
            draggablePanel.ResetPosition();
        }
        else {
            // Clearing the list keeps the same notices from showing again.
            ZombieServer.instance.noticeList.Clear();

            tweenMain.eventReceiver = gameObject;
            tweenMain.callWhenFinished = "PlayBGTweenBackward";
            tweenMain.Play(false);
        }
        // Also runs after the close branch, but that path ends in DestroySelf.
        _noticeIndex++;
    }

    void PlayMainTweenForward() {
        tweenMain.Reset();
        tweenMain.Play(true);
    }

    void OnButtonClose() {
        // Closing a notice starts the next one, or closes the panel when none are left.
        StartCoroutine("NextNotice");
    }

    void PlayBGTweenBackward() {
        tweenBG.eventReceiver = gameObject;
        tweenBG.callWhenFinished = "DestroySelf";
        tweenBG.Play(false);
    }

    void DestroySelf() {
        // Broadcasts before the destroy so the event chain continues.
        Messenger.Broadcast("NextEvent", MessengerMode.DONT_REQUIRE_LISTENER);        
        Destroy(this.gameObject);
    }
}
