using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioClip MenuMusic;
    public AudioClip GameMusic;

    public AudioSource AudioSource;
    // Start is called before the first frame update
    void Start()
    {
        AudioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // A timeScale of 1 plays game music and 0 plays menu music. Other values change nothing.
        // The clip check restarts playback only when the clip changes.
        if (Time.timeScale ==1 && AudioSource.clip != GameMusic)
        {
            AudioSource.clip = GameMusic;
            AudioSource.Play();
        }
        if (Time.timeScale == 0 && AudioSource.clip != MenuMusic)
        {
            AudioSource.clip = MenuMusic;
            AudioSource.Play();
        }
    }
}
