using UnityEngine;

/// <summary>
/// The crate shown on the loot page: it drops in closed (OpenLootBox), its lid opens
/// (OpenBoxAnimation), and it is hidden when the page closes (DisableBox).
/// </summary>
public class Loot_Box_FX : MonoBehaviour
{
    public GameObject boxGO;
    public Animator boxAnimator;
    public ParticleSystem dropFX;
    public ParticleSystem openFX;

    public void OpenLootBox()
    {
        boxGO.SetActive(true);
        boxAnimator.Play("Drop");
        dropFX.Play();
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.LootDrop);
    }

    public void OpenBoxAnimation()
    {
        boxAnimator.Play("Open");
        openFX.Play();
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.LootOpen);
    }

    public void DisableBox()
    {
        dropFX.Stop();
        openFX.Stop();
        boxGO.SetActive(false);
    }
}
