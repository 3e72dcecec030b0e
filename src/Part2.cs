/*
 * Plays a fixed timeline of fades on this object's renderer, moving through the flower, big
 * flower, credits and end materials before quitting. Update adds frame time to timer and advances
 * state once timer passes the threshold for the current state. It then ramps amount for the state
 * now current and pushes it, clamped, to the shader's _Amount. The checks run in state order, so
 * one long frame can pass several thresholds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Part2 : MonoBehaviour
{
    public int state = 0;
    public float timer = 0;
    public Material flowerMaterial;
    public Material flowerBigMaterial;

    public Material creditsMaterial;

    public Material theEndMaterial;
    /// <summary>
    /// Thresholds are seconds since Start, and each must be larger than the one before for the
    /// states to run in order.
    /// </summary>
    float state1 = 2f;
    float state2 = 6;

    float state3 = 28;

    float state4 = 30f;

    float state5 = 32;

    float state6 = 60;

    float state7 = 62;
    float state8 = 74f;
    float state9 = 76;
    float state10 = 87;
    float amount = 0;

    /// <summary>
    /// Holds the material read back from the renderer after each swap, so the SetFloat calls below
    /// reach the material this renderer uses.
    /// </summary>
    Material current_mat;

    void Start()
    {
        Cursor.visible = false;
        flowerMaterial.SetFloat("_Amount", 0);
        transform.GetComponent<Renderer>().material = flowerMaterial;
        current_mat = transform.GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log ("State: " + state.ToString ());
        timer += Time.deltaTime;

        if (state == 0 && timer > state1) {
            state = state + 1;

        }
        if (state == 1 && timer > state2) {
            state = state + 1;
            // Over the 4 seconds from 2 to 6, state 1 adds 0.25 per second, bringing amount to
            // about 1; this line pins it to exactly 1.
            amount = 1;

            current_mat.SetFloat ("_Amount", amount);

        }

        if (state == 2 && timer > state3) {

            state = state + 1;

        }
        if (state == 3 && timer > state4) {
            state = state + 1;
            amount = 0;
// amount starts at 0 on the new material, so state 4 fades it in over 2 seconds at 0.5 per second.
transform.GetComponent<Renderer> ().material = flowerBigMaterial;
            current_mat = transform.GetComponent<Renderer> ().material;

        }

        if (state == 4 && timer > state5) {
            
            state = state + 1;
              amount = 1;
            current_mat.SetFloat ("_Amount", amount);

        }
        if (state == 5 && timer > state6) {
            state = state + 1;
            amount = 1;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));

        }
        if (state == 6 && timer > state7) {
            transform.GetComponent<Renderer> ().material = creditsMaterial;
            current_mat = transform.GetComponent<Renderer> ().material;
            state = state + 1;
            amount = 0;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));
        }

        if (state == 7 && timer > state8) {

            state = state + 1;
            amount = 1;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));
        }

        if (state == 8 && timer > state9) {
            transform.GetComponent<Renderer> ().material = theEndMaterial;
            current_mat = transform.GetComponent<Renderer> ().material;
            state = state + 1;
            amount = 0;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));
        }
        if (state == 9 && timer > state10) {
            Application.Quit ();
        }  

        if (state == 1) {
            amount += Time.deltaTime * 0.25f;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));
        }
        if (state == 3) {
            
            // State 3 pushes before subtracting, so the shader sees the previous frame's value;
            // from 1 at 28 seconds it reaches 0 around 30.
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));
            amount -= Time.deltaTime *0.5f;
        }

        if (state == 4) {

            amount += Time.deltaTime * 0.5f;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));

        }
         if (state == 6) {
            amount -= Time.deltaTime * 0.5f;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));
        }
        // amount itself is not clamped, so during state 7 it keeps growing past 1 until the
        // transition at 74 seconds resets it to 1.
        if (state == 7) {
            amount += Time.deltaTime * 0.5f;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));
        }
        if (state == 8) {
            amount -= Time.deltaTime * 0.5f;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));
        }
        if (state == 9) {
            amount += Time.deltaTime * 0.5f;
            current_mat.SetFloat ("_Amount", Mathf.Clamp01(amount));
        }
    }
}
