using System;
using UnityEngine;

[Serializable]
public class AdvertisementConfig
{
    public string type;
    public string gameId;
    public string skipLevel;
    public string nextLevel;
    public string refreshSubject;

    public AdvertisementVideoType GetADType(string adType)
    {
        if (adType == skipLevel)
            return AdvertisementVideoType.skipLevel;
        else if (adType == nextLevel)
            return AdvertisementVideoType.nextLevel;
        else if (adType == refreshSubject)
            return AdvertisementVideoType.refreshSubject;
        else
            return AdvertisementVideoType.unknown;
    }

    public string GetADId(AdvertisementVideoType adType)
    {
        switch (adType)
        {
            case AdvertisementVideoType.nextLevel:
                return nextLevel;
            case AdvertisementVideoType.skipLevel:
                return skipLevel;
            case AdvertisementVideoType.refreshSubject:
                return refreshSubject;
        }

        return nextLevel;
    }
}

[Serializable]
public class AdvertisementConfigs
{
    public int[] order;
    public AdvertisementConfig[] advertisements = new AdvertisementConfig[]{
    };
    public int levelWithoutADCount = 2;
}

[Serializable]
public class DeviceInfo
{
    public string operatingSystem;                                      //< Provides information about the operating system the game is running on.
    public string operatingSystemFamily;                                //< Returns the running OS's "family" type.
    public string processorType;                                        //< Returns the name of the processor on the device the game is running on.
    public int processorCount;                                        //< Returns the number of processors on the device running the game.
    public int processorFrequency;                                    //< Returns the base frequency of the CPU (in MHz).
    public int systemMemorySize;                                      //< Gets the amount of system memory in the device (in MB).
    public string deviceUniqueIdentifier;                               //< A unique device identifier.
    public string deviceName;                                           //< The user-specified device name.
    public string deviceModel;                                          //< Gets a string containing the device model information.
    public int graphicsShaderLevel;										//< Returns the graphics device shader capability level for the device the game is running on.	
    public string graphicsDeviceType;                                   //< Returns the graphics API type used by the graphics device for the device the game is running on.	
    public string graphicsDeviceVersion;                                //< Gets the graphics API type and driver version for the device the game is running on. 
    public string graphicsDeviceVendor;                                 //< Gets the vendor of the graphics device the game is running on.
    public string graphicsDeviceName;                                   //< Gets the graphics device name for the device the game is running on.
    public int graphicsMemorySize;                                    //< Gets the amount of video memory present on the graphics device the game is running on (in MB).
    public string store;
    public string systemLanguage;
}
