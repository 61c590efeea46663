/*
 * Builds the fixed audio tables for a singleton. It holds the name of a shared asset bundle, the
 * sound names to load at startup, and five lookups keyed by AudioManager2.eKind that give channel
 * counts, asset name prefixes, coroutine names, base volumes and custom volumes. All values are
 * assigned once in the constructor. The dictionaries stay public and writable, so other code can
 * read or change entries afterwards.
 */
using System.Collections.Generic;

// ============================================================ //
/// <summary>
/// サウンド再生の設定。
/// </summary>
public class AudioManager_DefineSetting : Singleton<AudioManager_DefineSetting>
{
    /// <summary>
    /// Readonly, so this constructor is the only place it can be assigned.
    /// </summary>
    public readonly string assetBundleCmn;
    public Dictionary<string, string> mCmnSoundList;
    /// <summary>
    /// Each table lists the same five kinds, and indexing one with a kind it lacks throws
    /// KeyNotFoundException. A kind added to one table therefore needs an entry in the others. The
    /// counts here add up to 1 + 1 + 8 + 4 + 4 = 18 in total.
    /// </summary>
    public Dictionary<AudioManager2.eKind, int> mAudioNumList;
    /// <summary>
    /// Kinds share prefixes in pairs: both BGM kinds map to LoaderSetting.sound_asset_bgm and both
    /// SE kinds map to LoaderSetting.sound_asset_se.
    /// </summary>
    public Dictionary<AudioManager2.eKind, string> mBundleNameList;
    public Dictionary<AudioManager2.eKind, string> mCoroutineNameList;
    /// <summary>
    /// Voice is 1.00 while BGM is 0.08 and SE is 0.12, so the voice base value is 12.5 times the
    /// BGM one.
    /// </summary>
    public Dictionary<AudioManager2.eKind, float> mBaseVolumeList;
    /// <summary>
    /// Every kind starts at 1.0 here, kept apart from the base values above.
    /// </summary>
    public Dictionary<AudioManager2.eKind, float> mCustomVolumeList;
    public AudioManager_DefineSetting()
    {
        // 共通アセットバンドル名
        assetBundleCmn = "UI_Preload";
        // 起動時にロードする共通サウンド
        mCmnSoundList = new Dictionary<string, string>()
        {
            {"kaneki_01", ""},
            {"se_v_titlecall_02", ""},
            {"bgm_Title_into", ""},
            {"bgm_Title_loop", ""},
            {"se_GameStart", ""},
            {"se_Accept", ""},
            {"se_Cancel", ""},
            {"se_Window", ""},
            {"se_Click", ""},
        };

        // 各サウンド種類の最大数
        mAudioNumList = new Dictionary<AudioManager2.eKind, int>()
        {
            { AudioManager2.eKind.BGMIntro,  1 },
            { AudioManager2.eKind.BGM,       1 },
            { AudioManager2.eKind.SE,       8 },
            { AudioManager2.eKind.SELoop,    4 },
            { AudioManager2.eKind.Voice,    4 }, 
        };

        //各サウンド種類の接頭名
        mBundleNameList = new Dictionary<AudioManager2.eKind, string>()
        {
            { AudioManager2.eKind.BGMIntro, LoaderSetting.sound_asset_bgm },
            { AudioManager2.eKind.BGM, LoaderSetting.sound_asset_bgm },
            { AudioManager2.eKind.SE, LoaderSetting.sound_asset_se },
            { AudioManager2.eKind.SELoop, LoaderSetting.sound_asset_se},
            { AudioManager2.eKind.Voice, LoaderSetting.sound_asset_voice}, 
        };

        //各サウンド種類のコルーチン名
        mCoroutineNameList = new Dictionary<AudioManager2.eKind, string>()
        {
            { AudioManager2.eKind.BGMIntro, "PlayBGMIntro" },
            { AudioManager2.eKind.BGM, "PlayBGM" },
            { AudioManager2.eKind.SE, "PlaySE" },
            { AudioManager2.eKind.SELoop, "PlaySELoop" },
            { AudioManager2.eKind.Voice, "PlayVoice" }, 
        };

        // 各サウンド種類の基準ボリューム
        mBaseVolumeList = new Dictionary<AudioManager2.eKind, float>()
        {
            { AudioManager2.eKind.BGMIntro, 0.08f },
            { AudioManager2.eKind.BGM,      0.08f },
            { AudioManager2.eKind.SE,       0.12f },
            { AudioManager2.eKind.SELoop,   0.12f },
            { AudioManager2.eKind.Voice,    1.00f }, 
        };

        // 各サウンド種類のカスタムボリューム
        mCustomVolumeList = new Dictionary<AudioManager2.eKind, float>()
        {
            { AudioManager2.eKind.BGMIntro, 1.0f },
            { AudioManager2.eKind.BGM,      1.0f },
            { AudioManager2.eKind.SE,       1.0f },
            { AudioManager2.eKind.SELoop,   1.0f },
            { AudioManager2.eKind.Voice,    1.0f },
        };
    }
}
