using UnityEngine;

/// <summary>
/// Plays the game's music and sounds. musicSource loops the background tune and soundSource plays
/// the one-shot effects; the named sources play their own clip. Clip arrays are indexed by the
/// callers: discover 1, goldReach 3, oto 2, openPiece 5 entries.
/// </summary>
public class AudioControl : MonoBehaviour
{
    public enum Talk { ading }

    public AudioSource musicSource, soundSource, misionSource, houseSource, openPiceSource, playerUpSource;
    public AudioClip bgGame, bgStart, bgParty, buttonNormal, buttonBack, buySeed, buyGold, harvest, popUpParty, popupRain, tree, bunhin;
    public AudioClip[] discover, goldReach, oto, openPiece;

    void PlaySound(AudioClip clip)
    {
        soundSource.PlayOneShot(clip);
    }

    void PlayMusic(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.Play();
    }

    public void OpenButtonNormal() { PlaySound(buttonNormal); }
    public void OpenButtonBack() { PlaySound(buttonBack); }
    public void BuySeed() { PlaySound(buySeed); }
    public void BuyGold() { PlaySound(buyGold); }
    public void OpenHarvest() { PlaySound(harvest); }
    public void OpenPopUpParty() { PlaySound(popUpParty); }
    public void OpenPopupRain() { PlaySound(popupRain); }
    public void Tree() { PlaySound(tree); }
    public void Bunhin() { PlaySound(bunhin); }
    public void OpenBgStart() { PlaySound(bgStart); }

    /// <summary>
    /// The talk lines; Discover() and Discover((int)Talk.ading) both play the first.
    /// </summary>
    public void Discover(int index = 0) { PlaySound(discover[index]); }
    public void GoldReach(int index) { PlaySound(goldReach[index]); }
    public void Oto(int index) { PlaySound(oto[index]); }

    public void OpenPiece(int index)
    {
        openPiceSource.clip = openPiece[index];
        openPiceSource.Play();
    }

    /// <summary>
    /// The party has its own tune; CloseBg returns to the game's.
    /// </summary>
    public void OpenBgGame() { PlayMusic(bgGame); }
    public void OpenParty() { PlayMusic(bgParty); }
    public void CloseBg() { PlayMusic(bgGame); }

    public void ChangeMusic(float value)
    {
        musicSource.volume = value;
    }

    public void ChangeSound(float value)
    {
        soundSource.volume = value;
        misionSource.volume = value;
        houseSource.volume = value;
        openPiceSource.volume = value;
        playerUpSource.volume = value;
    }
}
