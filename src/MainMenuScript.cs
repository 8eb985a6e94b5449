/*
 * Plain data holders. UnlockableCar pairs a save name with a locked flag for the inspector. The
 * two banner detail classes hold an ad link, a texture and a slot id that are fixed at
 * construction, and they differ only in the slot id's type.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UnlockableCar
{
    public string saveName;
    public bool locked;
}

public class IasBackscreenBannerDetails
{
    public IasBackscreenBannerDetails(string adUrl, Texture adTexture, string slotId)
    {
        AdUrl = adUrl;
        AdTexture = adTexture;
        SlotId = slotId;
    }
    public IasBackscreenBannerDetails() { }
    public string AdUrl { get; private set; }
    public Texture AdTexture { get; private set; }
    public string SlotId { get; private set; }
}


public class IasMainBannerDetails
{

    public IasMainBannerDetails(string adUrl, Texture adTexture, int slotId)
    {
        AdUrl = adUrl;
        AdTexture = adTexture;
        SlotId = slotId;
    }
    public IasMainBannerDetails() { }
    public string AdUrl { get; private set; }
    public Texture AdTexture { get; private set; }
    public int SlotId { get; private set; }
}
