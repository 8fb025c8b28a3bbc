/*
 * Each PlayNext call enables and plays the next tween, starting from index 1. After the last tween
 * it flips the direction and starts again at 0.
 */
using UnityEngine;

public class UIConnectingImages : MonoBehaviour {
    public UITweener[] tweens;
    private int _index = 1;
    private bool _forward = true;

    void PlayNext() {
        tweens[_index].enabled = true;
        tweens[_index].Play(_forward);
        
        _index++;
        if (_index >= tweens.Length) {
            _forward = !_forward;
            _index = 0;
        }        
    }
}
