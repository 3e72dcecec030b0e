/*
 * Keeps one music player alive across scene loads and, each frame, draws the audio listener's
 * spectrum as debug lines. Awake enforces a single instance, Start begins playback, and Update
 * plots the spectrum and quits on Escape.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class MusicScript : MonoBehaviour
{
    public AudioSource audioData;

    static MusicScript instance;


    public static MusicScript GetInstance (){

        return instance;
    }

    void Awake () {

        Debug.Log ("AWAKE!!!");

        // Any later copy destroys its whole GameObject and returns, so the first instance keeps
        // the static slot.
        if (instance != null && instance != this) {
            Destroy (this.gameObject);
            Debug.Log (" DESTORY ");
            return;
        }
        Debug.Log ("  DONT DESTROY DESTORY ");
        instance = this;
   

        DontDestroyOnLoad (gameObject);

    }
    void Start()
    {
           audioData = GetComponent<AudioSource>();
        audioData.Play(0);
        
         
 
    }
 
    // Update is called once per frame
    void Update()
    {

        // Takes 256 bins from channel 0 with a rectangular window; the four plots show linear and
        // log scales of bin index and amplitude at depths 0 to 3, shifted left by 14.
        float[] spectrum = new float[256];


        AudioListener.GetSpectrumData(spectrum ,0,FFTWindow.Rectangular);
        float offset = -14;

        for (int i = 1; i < spectrum.Length - 1; i++)
        {
            Debug.DrawLine(new Vector3(i - 1 +offset, spectrum[i] + 10, 0), new Vector3(i  + offset, spectrum[i + 1] + 10, 0),Color.red);
            Debug.DrawLine(new Vector3(i - 1 + offset, Mathf.Log(spectrum[i - 1] ) + 10, 2), new Vector3(i + offset, Mathf.Log(spectrum[i]) + 10, 2), Color.cyan);
            Debug.DrawLine(new Vector3(Mathf.Log(i - 1)+ offset, spectrum[i - 1] - 10, 1), new Vector3(Mathf.Log(i) + offset, spectrum[i] - 10, 1), Color.green);
            Debug.DrawLine(new Vector3(Mathf.Log(i - 1) + offset, Mathf.Log(spectrum[i - 1]) , 3), new Vector3(Mathf.Log(i) + offset, Mathf.Log(spectrum[i])  , 3), Color.blue);

        }

        if (Input.GetKey ("escape")) {
            Application.Quit ();
        }
    }
}
