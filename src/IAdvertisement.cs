public enum AdvertisementVideoType
{
    skipLevel,
    nextLevel,
    refreshSubject,
    clearLine,
    refresh,
    unknown
}

public enum AdvertisementEvent
{
    show,
    click,
    complete,
    interrupt
}

/// <summary>
/// One ad network: ADManager initializes it with its config, preloads and shows its reward videos.
/// </summary>
public interface IAdvertisement
{
    void Init(AdvertisementConfig config);
    void Load(AdvertisementVideoType ad);
    void Show(AdvertisementVideoType ad);
}
