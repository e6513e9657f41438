/*
 * Plays background music, voice lines and short effects through AudioSources on one lazily created
 * GameObject. The() builds that object with background, voice, noise and six effect sources and
 * loads the clips, so it must run before the playing methods are used. PlayBackground either
 * starts a track at once through ForcePlay or queues a track and volume. CheckBackgroundFade,
 * driven by UpdateSoundManager, then fades the old track out, starts the queued one and fades it
 * in, or steps the volume toward a ChangeVolume target.
 */
using Priralin;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Size of the effect pool.
    /// </summary>
    private const int NUM_SFX_CHANNELS = 6;
    /// <summary>
    /// Voice part indices into voiceParts, as loaded in LoadVoiceClips; NUM_PARTS is that array's
    /// length.
    /// </summary>
    public const int PART_WELCOME = 0;
    public const int PART_SHOP = 1;
    public const int PART_INTRO = 2;
    public const int PART_JUMP_INTRO = 3;
    public const int NUM_PARTS = 4;
    /// <summary>
    /// Effect indices into sfxs as loaded in LoadSoundEffects, where SFX_MEDCOLLECT and
    /// SFX_LARGECOLLECT get the same clip. NUM_SFX is the array length, so PlaySFX accepts effects
    /// 0 to 5.
    /// </summary>
    public const int SFX_SMALLCOLLECT = 0;
    public const int SFX_MEDCOLLECT = 1;
    public const int SFX_LARGECOLLECT = 2;
    public const int SFX_POSITIVE0 = 3;
    public const int SFX_POSITIVE1 = 4;
    public const int SFX_POSITIVE2 = 5;
    public const int NUM_SFX = 6;
    public static SoundManager instance;
    private string[] backgroundNames;
    private AudioSource playingBackground;
    private AudioSource playingVoice;
    public AudioSource playingNoise;
    private AudioSource[] playingSfx = new AudioSource[NUM_SFX_CHANNELS];
    private AudioClip[] voiceParts = new AudioClip[NUM_PARTS];
    private AudioClip[] sfxs = new AudioClip[NUM_SFX];
    private bool backGroundPlaying;
    /// <summary>
    /// Track index currently on playingBackground. When requestedBackIdx differs from it, a switch
    /// is queued and CheckBackgroundFade is fading the current track out.
    /// </summary>
    public int playingBackIdx = 0;
    private int requestedBackIdx = 0;
    /// <summary>
    /// Fade countdown and full length, in units of elapsed; a totalFadeTime of -1 means no fade.
    /// With equal track indices a positive totalFadeTime drives a fade-in, and with unequal ones a
    /// fade-out.
    /// </summary>
    private float currFadetime = -1f;
    private float totalFadeTime = -1f;
    private float requestedVolume = 0.6f;
    private float playingVolume = 0.6f;
    /// <summary>
    /// Target for stepped volume changes; a negative value means none is pending.
    /// </summary>
    private float changeVolume = -1f;
    private float fadeSpeed = 0.2f;
    private int forceIdx;

    public string[] BackgroundNames
    {
        get
        {
            return this.backgroundNames;
        }
        set
        {
            this.backgroundNames = value;
        }
    }

    public AudioSource PlayingBackground
    {
        get
        {
            return this.playingBackground;
        }
    }

    public static AudioSource PlayingNoise
    {
        get
        {
            return SoundManager.instance.playingNoise;
        }
    }

    public void LoadVoiceClips()
    {
        this.voiceParts[PART_WELCOME] = Resources.Load("Sounds/Welcome") as AudioClip;
        this.voiceParts[PART_SHOP] = Resources.Load("Sounds/ShopVoice") as AudioClip;
        this.voiceParts[PART_INTRO] = Resources.Load("Sounds/TrainingHelp") as AudioClip;
        this.voiceParts[PART_JUMP_INTRO] = Resources.Load("Sounds/JumpHelp") as AudioClip;
    }

    private void LoadSoundEffects()
    {
        this.sfxs[SFX_SMALLCOLLECT] = Resources.Load("Sounds/SmallCollect") as AudioClip;
        this.sfxs[SFX_MEDCOLLECT] = Resources.Load("Sounds/Collect") as AudioClip;
        this.sfxs[SFX_LARGECOLLECT] = Resources.Load("Sounds/Collect") as AudioClip;
        this.sfxs[SFX_POSITIVE0] = Resources.Load("Sounds/Effects/positive0") as AudioClip;
        this.sfxs[SFX_POSITIVE1] = Resources.Load("Sounds/Effects/positive1") as AudioClip;
        this.sfxs[SFX_POSITIVE2] = Resources.Load("Sounds/Effects/positive2") as AudioClip;
    }

    public void PlaySFX(int effect, float volume, bool forceStart = false)
    {
        if (game.SOUND_OFF)
        {
            return;
        }
        // Starts from channel 0 and keeps the highest-numbered idle channel, so with channels 1
        // and 4 idle, channel 4 is used. Channel 0 stays chosen only when it is idle or every
        // channel is busy.
        AudioSource audioSource = this.playingSfx[0];
        for (int i = 0; i < NUM_SFX_CHANNELS; i++)
        {
            if (!this.playingSfx[i].isPlaying)
            {
                audioSource = this.playingSfx[i];
            }
        }
        // A busy source here means every channel is playing. Unforced requests are dropped. Forced
        // ones take the next channel in round-robin order, unless that channel is looping, in
        // which case the request is dropped.
        if (audioSource.isPlaying)
        {
            if (forceStart)
            {
                audioSource = this.playingSfx[this.forceIdx++];
                if (this.forceIdx >= NUM_SFX_CHANNELS)
                {
                    this.forceIdx = 0;
                }
                if (audioSource.loop)
                {
                    return;
                }
                audioSource.Stop();
            }
            else
            {
                return;
            }
        }
        audioSource.clip = this.sfxs[effect];
        audioSource.loop = false;
        audioSource.Play();
        audioSource.volume = volume;
    }

    public void ChangeVolume(float vol, float spd)
    {
        this.fadeSpeed = spd;
        if (this.playingVolume != vol)
        {
            this.changeVolume = vol;
        }
    }

    /// <summary>
    /// Does nothing when game.SOUND_OFF or game.MUSIC_OFF is set. With nothing playing, the track
    /// starts at once through ForcePlay. While a track plays, a different idx is only queued, and
    /// CheckBackgroundFade fades the old one out over fadetime before starting it. loop is used
    /// only on the immediate path; queued tracks always loop.
    /// </summary>
    public void PlayBackground(int idx, float fadetime, float vol, bool loop)
    {
        if (game.SOUND_OFF || game.MUSIC_OFF)
        {
            return;
        }
        if (this.playingBackground.isPlaying)
        {
            if (idx == this.playingBackIdx)
            {
                if (this.playingVolume != vol)
                {
                    this.changeVolume = vol;
                }
                // Cancels a pending switch to another track and stops any fade running on the
                // same track, so the volume change in CheckBackgroundFade takes over.
                this.requestedBackIdx = idx;
                this.totalFadeTime = -1f;
            } else
            {
                this.totalFadeTime = fadetime;
                this.currFadetime = fadetime;
                this.requestedVolume = vol;
                this.requestedBackIdx = idx;
            }

        } else
        {
            this.ForcePlay(idx, fadetime, vol, loop);
        }
    }

    public void PlayIntro(int idx)
    {

    }


    /// <summary>
    /// Stops the current track, loads backgroundNames[idx] from Resources and plays it, then resets
    /// the fade state so CheckBackgroundFade fades it in. Returns false if there is no background
    /// source or the clip fails to load. In the latter case the old track has already been stopped,
    /// so music goes silent and the indices keep their previous values.
    /// </summary>
    private bool ForcePlay(int idx, float fadetime, float vol, bool loop)
    {
        if (this.playingBackground == null)
        {
            Debug.LogError("Audio source does not exist");
            return false;
        }
        if (this.playingBackground.isPlaying)
        {
            this.playingBackground.Stop();
        }
        string backgroundName = this.backgroundNames[idx];
        AudioClip audioClip = Resources.Load(backgroundName) as AudioClip;
        if (audioClip == null)
        {
            Debug.LogError("Error loading music " + backgroundName);
            return false;
        }
        this.playingBackground.clip = audioClip;
        this.playingBackground.loop = loop;
        this.playingBackground.Play();
        // Making both indices equal ends any queued switch. With fadetime above 0, the following
        // CheckBackgroundFade calls run the fade-in branch starting from volume 0.
        this.requestedBackIdx = idx;
        this.playingBackIdx = idx;
        this.playingVolume = vol;
        this.totalFadeTime = fadetime;
        this.currFadetime = fadetime;
        if (fadetime > 0f)
        {
            this.playingBackground.volume = 0f;
        }
        else
        {
            this.playingBackground.volume = vol;
        }
        return true;
    }

    /// <summary>
    /// The current voice line is cut before the new part starts, so lines never overlap. part must
    /// be 0 to NUM_PARTS - 1.
    /// </summary>
    public void PlayVoice(int part)
    {
        if (game.COMENTRY_OFF)
        {
            return;
        }
        if (this.playingVoice.isPlaying)
        {
            this.playingVoice.Stop();
        }
        this.playingVoice.clip = this.voiceParts[part];
        this.playingVoice.loop = false;
        this.playingVoice.volume = 2f;
        this.playingVoice.Play();
    }
    /// <summary>
    /// Runs once per frame through UpdateSoundManager. It handles three cases in priority order: a
    /// queued track switch, a fade-in of the current track, or a ChangeVolume step. Each branch
    /// returns, so only one applies per call.
    /// </summary>
    public void CheckBackgroundFade(float elapsed)
    {
        if (game.SOUND_OFF)
        {
            return;
        }
        if (this.requestedBackIdx != this.playingBackIdx)
        {
            this.currFadetime -= elapsed;
            if (this.currFadetime < 0f)
            {
                // Once the countdown is done, the queued track starts with its own fade-in of 2
                // for index 1 and 0.5 for any other index, at requestedVolume and looping.
                float fadetime = 0f;
                if (this.requestedBackIdx == 1)
                {
                    fadetime = 2f;
                }
                else
                {
                    fadetime = 0.5f;
                }
                this.ForcePlay(this.requestedBackIdx, fadetime, this.requestedVolume, true);
                return;
            }
            // Linear fade-out: playingVolume 0.6, totalFadeTime 2 and 0.5 left give 0.6 * 0.5 / 2
            // = 0.15.
            this.playingBackground.volume = this.playingVolume * this.currFadetime / this.totalFadeTime;
            return;
        }
        else
        {
            // Fade-in after ForcePlay, rising linearly from 0: playingVolume 0.6, totalFadeTime
            // 0.5 and currFadetime 0.3 give 0.6 * 0.2 / 0.5 = 0.24.
            if (this.totalFadeTime > 0f)
            {
                this.currFadetime -= elapsed;
                if (this.currFadetime < 0f)
                {
                    this.playingBackground.volume = this.playingVolume;
                    // Finishing the fade-in also drops any target queued by ChangeVolume during
                    // it. Setting totalFadeTime to -1 keeps this branch from running again.
                    this.changeVolume = -1f;
                    this.totalFadeTime = -1f;
                }
                else
                {
                    this.playingBackground.volume = this.playingVolume * (this.totalFadeTime - this.currFadetime) / this.totalFadeTime;
                }
                return;
            }
            if (this.changeVolume >= 0f)
            {
                // Moves at most fadeSpeed * elapsed per call and snaps once within one step. For
                // example, fadeSpeed 0.2 and elapsed 0.5 give steps of 0.1, so 0.6 toward 0.35
                // goes to 0.5, then 0.4, then snaps to 0.35.
                float diff = this.changeVolume - this.playingVolume;
                float step = this.fadeSpeed * elapsed;
                if (diff < step && diff > -step)
                {
                    this.playingVolume = this.changeVolume;
                    this.changeVolume = -1f;
                }
                else
                {
                    if (diff < 0f)
                    {
                        diff = -step;
                    }
                    else
                    {
                        diff = step;
                    }
                    this.playingVolume += diff;
                }
                this.playingBackground.volume = this.playingVolume;
            }
            return;
        }
    }

    public void ClearBackGround()
    {
        if (this.playingBackground.isPlaying)
        {
            this.playingBackground.Stop();
        }
    }

    public void ClearTimers()
    {
    }

    public void UpdateSoundManager(float elapsed)
    {
        this.CheckBackgroundFade(elapsed);
    
  
    }

    /// <summary>
    /// The first call builds the GameObject with its background, voice, noise and NUM_SFX_CHANNELS
    /// effect sources, and loads all voice and effect clips; later calls return the same instance.
    /// BackgroundNames must still be set before PlayBackground.
    /// </summary>
    public static SoundManager The()
    {
        if (SoundManager.instance == null)
        {
            GameObject gameObject = new GameObject("SoundManager");
            SoundManager.instance = gameObject.AddComponent<SoundManager>();
            SoundManager.instance.playingBackground = gameObject.AddComponent<AudioSource>();
            SoundManager.instance.playingVoice = gameObject.AddComponent<AudioSource>();
            SoundManager.instance.playingNoise = gameObject.AddComponent<AudioSource>();
            for (int i = 0; i < NUM_SFX_CHANNELS; i++)
            {
                SoundManager.instance.playingSfx[i] = gameObject.AddComponent<AudioSource>();
            }
            SoundManager.instance.LoadVoiceClips();
            SoundManager.instance.LoadSoundEffects();
        }
        if (SoundManager.instance == null || SoundManager.instance.playingBackground == null)
        {
            Debug.LogError("SoundManager creation failed");
            return null;
        }
        return SoundManager.instance;
    }
}
