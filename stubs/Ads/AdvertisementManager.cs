// Stand-in for an ad service: there is always one, and it never shows an ad.
using System.Collections;

public class AdvertisementManager
{
    static readonly AdvertisementManager instance = new AdvertisementManager();

    public static AdvertisementManager GetInstance()
    {
        return instance;
    }

    public IEnumerator TryToShowAd()
    {
        yield break;
    }

    public bool IsShowingAdRightNow()
    {
        return false;
    }
}
