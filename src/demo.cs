/*
 * Runs the first part of a timed demo: landscape shader stages, then a heart storm fade, then
 * loading Part2Scene. Update counts seconds in timer and moves state forward when the threshold
 * for the current state is reached, mirroring it into the shader's _State. It then eases _Amount,
 * _Amount2 or _Amount3 for the state now current. Values are clamped only as they reach the
 * shader.
 */
using UnityEngine;

using UnityEngine.SceneManagement;


public class demo : MonoBehaviour {
    public int state = 0;
    public Material landScapeMaterial;
    public Material heartStormMaterial;

    float scale = 1;

    /// <summary>
    /// Seconds since Start at which the state with the same number moves on; state 0 uses a literal
    /// 1 second instead.
    /// </summary>
    float state1 = 4f;
    float state2 = 18f;

    float state3 = 20f;

    float state4 = 22;
    float state5 = 36;

    float state6 = 37;

    float state7 = 56;
    float state8 = 58f;

    float state9 = 76;
    float state10 = 78f;

    float timer = 0;

    float amount = 0;
    float amount2 = 0;
    float amount3 = 0;

    /// <summary>
    /// Resets the shader inputs on the material assets so each run begins from zero, with the birds
    /// at scale 1.
    /// </summary>
    void Start () {
        
        Cursor.visible = false;

        landScapeMaterial.SetInt("_State", state);
        landScapeMaterial.SetFloat("_Amount", 0);
        landScapeMaterial.SetFloat("_Amount2", 0);
        landScapeMaterial.SetFloat("_Amount3", 0);
        landScapeMaterial.SetFloat("_BirdScale", scale);

        heartStormMaterial.SetFloat("_Amount", 0);

    }

    // Update is called once per frame
    void Update () {

        Debug.Log ("State: " + state.ToString ());
        timer += Time.deltaTime;

        if (timer >=1f && state == 0) {
            state = state + 1;
            landScapeMaterial.SetInt ("_State", state);
            landScapeMaterial.SetFloat ("_Amount", 1);
            amount = 0;
        }
        if (timer >= state1 && state == 1) {
            state = state + 1;
            landScapeMaterial.SetInt ("_State", state);
            landScapeMaterial.SetFloat ("_Amount", 1);
            amount = 0;
        }
        if (timer >= state2 && state == 2) {
            state = state + 1;
            landScapeMaterial.SetInt ("_State", state);
            // amount2 is not reset here; it kept rising unclamped through state 2, to about 7 by
            // 18 seconds, and is zeroed only when state 3 ends.
            amount = 0;
        }

        if (timer > state3&& state == 3) {
            amount2 = 0;

            state = state + 1;
            landScapeMaterial.SetInt ("_State", state);

        }
        if (timer > state4&& state == 4) {
            state =state + 1;
            landScapeMaterial.SetInt ("_State", state);
            // Pushes the unclamped amount2, which after the 2 seconds of state 4 at 0.5 per second
            // is about 1.
            landScapeMaterial.SetFloat ("_Amount2", amount2);
        }

        if (timer >= state5&& state == 5) {
            state = state + 1;
            landScapeMaterial.SetFloat ("_Amount", 1);
            landScapeMaterial.SetInt ("_State", state);
            amount = 0;
        }
        if (timer >= state6&& state == 6) {
            state = state + 1;
            landScapeMaterial.SetFloat ("_Amount", 1);
            landScapeMaterial.SetInt ("_State", state);
            amount = 0;
        }
        if (timer >= state7&& state == 7) {
            state = state + 1;
            landScapeMaterial.SetFloat ("_Amount", 1);
            landScapeMaterial.SetInt ("_State", state);
            // State 8 fades _Amount down from 1 at 0.5 per second, reaching 0 about 2 seconds
            // later at 58.
            amount = 1f;
        }
        if (timer >= state8&& state == 8) {
            // Assigning Renderer.material shows heartStormMaterial itself, so the fades of states 9
            // and 10 below reach this renderer.
            transform.GetComponent<Renderer> ().material = heartStormMaterial;
            // _State is not changed here and stays 8 on the landscape material.
            amount = 0;

            state = state + 1;
        }
        if (timer >= state9 && state == 9) {
            amount = 1;
            state = state + 1;
        }
        if (timer >= state10&& state == 10) {
            SceneManager.LoadScene ("Part2Scene");
        }

        // Ramps run after the transitions and use the state reached this frame; states 1 and 5
        // have none and hold the last pushed values.
        if (state == 0) {
            landScapeMaterial.SetFloat ("_Amount", Mathf.Clamp01(amount));
            amount += Time.deltaTime;
        }
        if (state == 2) {
            landScapeMaterial.SetFloat ("_Amount2", Mathf.Clamp01(amount2));
            amount2 += Time.deltaTime * 0.5f;
        }
        // Over the 2 seconds of state 3 the bird scale grows by 0.25 per second, from 1 to about
        // 1.5, while _Amount3 fades in to 1.
        if (state == 3) {
            landScapeMaterial.SetFloat ("_BirdScale", scale);
            landScapeMaterial.SetFloat ("_Amount3", Mathf.Clamp01(amount3));
            amount3 += Time.deltaTime * 0.5f;
            scale += Time.deltaTime * 0.25f;
        }
        if (state == 4) {
            amount2 += Time.deltaTime * 0.5f;
            landScapeMaterial.SetFloat ("_Amount2", Mathf.Clamp01(amount2));
        }
        if (state == 6) {
            landScapeMaterial.SetFloat ("_Amount", Mathf.Clamp01(amount));
            amount += Time.deltaTime;
        }

        if (state == 7) {
            landScapeMaterial.SetFloat ("_Amount", Mathf.Clamp01(amount));
            amount += Time.deltaTime;
        }
        if (state == 8) {
            landScapeMaterial.SetFloat ("_Amount", Mathf.Clamp01(amount));
            amount -= Time.deltaTime*0.5f;
        }
        if (state == 9) {
            amount += Time.deltaTime * 0.5f;
            heartStormMaterial.SetFloat ("_Amount", Mathf.Clamp01(amount));
        }
        if (state == 10) {
            amount -= Time.deltaTime*0.5f;
            heartStormMaterial.SetFloat ("_Amount", Mathf.Clamp01(amount));

        }

        if (Input.GetKey ("escape")) {
            Application.Quit ();
        }
    }
}
