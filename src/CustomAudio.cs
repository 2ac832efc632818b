/*
 * Plays a clip once as a 3D sound at a position. It creates a temporary GameObject with an
 * AudioSource using linear rolloff between the shared min and max distances, and destroys it after
 * the clip's length.
 */
using UnityEngine;

public static class CustomAudio {
    public static float min = 3.5f;
    public static float max = 14;
    public static AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float customVolume = 1) {
        GameObject tempGO = new GameObject("TempAudio");
        tempGO.transform.position = pos;
        AudioSource aSource = tempGO.AddComponent<AudioSource>();
        aSource.clip = clip;
        aSource.minDistance = min;
        aSource.maxDistance = max;
        aSource.rolloffMode = AudioRolloffMode.Linear;
        aSource.spatialBlend = 1;
        aSource.Play();
        aSource.volume = customVolume;
        Object.Destroy(tempGO, clip.length);
        return aSource;
    }
}
