/*
 * Shows an integer on the TextMesh, either at once or stepping toward the new value over a given
 * time, playing the optional clip on each step when MainSettings.Music is set.
 */
using UnityEngine;
using System.Collections;


public class Digital : MonoBehaviour{

    TextMesh mesh;

    void Awake() {
        mesh = GetComponent<TextMesh>();
        //Проверяем — присутствует ли файл с звуком циферблата
        if (sound) {
           // The AudioSource exists only when a clip is assigned, which is why every Play call
           // also checks sound.
           gameObject.AddComponent<AudioSource>();
           audio.playOnAwake = false;
           audio.clip = sound;                
        }
    }

    public AudioClip sound;

    public void SetValue(int newValue) {
        mesh.text = newValue.ToString();
    }

    public void SetValueTo(int oldValue, int newValue, int iteration, float time) {
        if (oldValue == newValue) {
            return;
        }
        if (time == 0f) {
            SetValue(newValue);
            return;
        }
        StartCoroutine(ValueTo(oldValue, newValue, iteration, time));
    }

    void Update() {
    }
    IEnumerator ValueTo(int oldValue, int newValue, int iteration, float time) {
        float current = oldValue;
        // E.g. 0 to 10 in 5 iterations over 1 s gives delta 2 and 0.2 s waits; the loop shows 2,
        // 4, 6, 8 and the final 10 is written after it, 5 updates in all.
        float delta = (newValue - oldValue)/(float)iteration;
        float timeout = time / iteration;

        while (--iteration > 0) {
            mesh.text = Mathf.RoundToInt(current+=delta).ToString();
            if (MainSettings.Music && sound) {
                audio.Play();
            }
            yield return new WaitForSeconds(timeout);
        }
        //Звучит во время финальной итерации 
        if (MainSettings.Music && sound) {
            audio.Play();
        }
        mesh.text = newValue.ToString();
    }
}
