/*
 * Runs one of three per-frame handlers chosen by `type`, and only the main-screen handler does
 * anything. It replays the current animation and, every 5.7 seconds, picks run with a trail or
 * idle without one, at even odds.
 */
using UnityEngine;

public class GuiCharacter : MonoBehaviour {
    private delegate void processUsage();

    private processUsage[] proc = new processUsage[3];

    public ZNGui.character.usage type;
    public ParticleSystem runTrail;

    private string currentAnim = "knife_idle";
    private float changeAnimTime = 0f;


    // Use this for initialization
    void Start() {
        proc[0] = new processUsage(proc_main);
        proc[1] = new processUsage(proc_shop);
        proc[2] = new processUsage(proc_ingame);
    }

    // Update is called once per frame
    void Update() {
        // The usage value cast to int indexes proc, so it must be 0, 1 or 2; Start fills the array
        // before the first Update.
        proc[(int)type]();
    }

    void proc_main() {
        animation.Play(currentAnim);
        changeAnimTime += Time.deltaTime;

        if (changeAnimTime >= 5.7f) {
            if (Random.Range(0f,1f) <= 0.5f) {
                currentAnim = "knife_run"; 
                runTrail.Play(); 
            }
            else {
                currentAnim = "knife_idle";
                runTrail.Stop();
            }
            changeAnimTime = 0f;
        }
    }

    void proc_shop() {

    }

    void proc_ingame() {

    }
}
