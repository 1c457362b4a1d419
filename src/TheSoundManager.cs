/*
 * Keeps the sound effects across scenes. PlaySound plays the clip listed for a sound once through
 * the AudioSource; PlayHumanHitWeapon plays one of the human-hit clips at random.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PlaySound and PlayHumanHitWeapon send every clip through the one AudioSource in audioSource, and
/// PlayOneShot lets a new clip start while earlier ones are still playing.
/// </summary>
public class TheSoundManager : SingletonMonoBehaviour<TheSoundManager>
{
    /// <summary>
    /// Unity stores an enum field as its number, so inserting or reordering members here moves the
    /// eSound values already set in LIST_SOUND onto other sounds.
    /// </summary>
    public enum SOUND
    {
        sfx_axe,
        sfx_coin,
        sfx_drop_hat,
        sfx_drop_shield,
        sfx_enemy_appear,
        sfx_explosion,
        sfx_fireball,
        sfx_headshot,
        sfx_hit_hat,
        sfx_hit_shield,
        sfx_ice_break,
        sfx_throw_arrow,
        sfx_human_hit_0,
        sfx_human_hit_1,
        sfx_human_hit_2,
        ui_click_back,
        ui_click_next,
        ui_highscore,
        ui_show_popup,
        ui_start_battle,
        ui_step_coin,
        ui_use_armor,
        ui_use_hat,
        ui_use_shield,
        ui_use_weapon,
        ui_victory
    }

    [System.Serializable]
    public class Sound
    {
        public SOUND eSound;
        public AudioClip clip;
    }

    /// <summary>
    /// Holds the three human-hit sounds that PlayHumanHitWeapon picks from; each one still needs
    /// its own entry in LIST_SOUND to be heard.
    /// </summary>
    private static readonly SOUND[] HUMAN_HIT = { SOUND.sfx_human_hit_0, SOUND.sfx_human_hit_1, SOUND.sfx_human_hit_2 };

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private List<Sound> LIST_SOUND;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// PlaySound plays only the first entry whose eSound matches, so a duplicate entry is never
    /// heard, and a sound with no entry plays nothing without an error.
    /// </summary>
    public void PlaySound(SOUND _sound)
    {
        foreach (Sound item in LIST_SOUND)
        {
            if (item.eSound == _sound)
            {
                audioSource.PlayOneShot(item.clip);
                return;
            }
        }
    }

    public void PlayHumanHitWeapon()
    {
        // The int overload of Random.Range excludes its upper bound, so with three entries the
        // index is 0, 1 or 2.
        PlaySound(HUMAN_HIT[Random.Range(0, HUMAN_HIT.Length)]);
    }
}
