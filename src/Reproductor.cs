/*
 * Plays one of five inspector clips, chosen by a number from 1 (Golpe) to 5 (Audio3). The clip
 * list is built on first use. The local methods use this object's AudioSource, with volume scaled
 * by VolumenGeneral. ReproducirEnUniversal plays on ScriptStatic's shared source instead. Calling
 * it with detenerOtro true mutes and blocks the local methods until a later call passes false.
 */
using UnityEngine;

public class Reproductor : MonoBehaviour
{
    /// <summary>
    /// An empty array marks the list as not built yet.
    /// </summary>
    private AudioClip[] ListaAudios = new AudioClip[0];
    private AudioSource Source;
    private bool Activado;

    public AudioClip Golpe;
    public AudioClip AudioEspecial;
    public AudioClip Audio1;
    public AudioClip Audio2;
    public AudioClip Audio3;
    public void ReproducirAudio(int NumAudio, float volumen, bool PitchRandom)
    {
        if (!Activado)
        {
            if (ListaAudios.Length == 0)
            {
                ListaAudios = new AudioClip[] { Golpe, AudioEspecial, Audio1, Audio2, Audio3 };
            }
            if (Source == null) { Source = GetComponent<AudioSource>(); }
            Source.volume = volumen * ScriptStatic.scripStatic.VolumenGeneral;
            if (PitchRandom)
            {
                // Picks a pitch between 0.7 and 1.5 so repeated sounds vary.
                Source.pitch = Random.Range(0.7f, 1.5f);
            }
            else
            {
                Source.pitch = 1;
            }
            Source.PlayOneShot(ListaAudios[NumAudio-1]);
        }
    }

    public void ReproducirAudioPitch(int NumAudio, float volumen, float pitch = 1)
    {
        if (!Activado)
        {
            if (ListaAudios.Length == 0)
            {
                ListaAudios = new AudioClip[] { Golpe, AudioEspecial, Audio1, Audio2, Audio3 };
            }
            if (Source == null) { Source = GetComponent<AudioSource>(); }
            Source.volume = volumen * ScriptStatic.scripStatic.VolumenGeneral;
            Source.pitch = pitch;
            Source.PlayOneShot(ListaAudios[NumAudio - 1]);
        }
    }

    public void ReproducirEnUniversal(int NumAudio, float volumen, bool detenerOtro = false)
    {
        if (Source == null) { Source = GetComponent<AudioSource>(); }
        if (detenerOtro)
        {
            Activado = true;
            // While Activado is true, both local play methods return without playing.
            Source.volume = 0f;
        }
        else
        {
            Source.volume = 1;
            Activado = false;
        }
        if (ListaAudios.Length == 0)
        {
            ListaAudios = new AudioClip[] { Golpe, AudioEspecial, Audio1, Audio2, Audio3 };
        }
        ScriptStatic.scripStatic.SourceUniversal.volume = volumen * ScriptStatic.scripStatic.VolumenGeneral;
        ScriptStatic.scripStatic.SourceUniversal.pitch = 1;
        ScriptStatic.scripStatic.SourceUniversal.PlayOneShot(ListaAudios[NumAudio - 1]);
    }
}
