using System.Collections.Generic;
using PlanetXSerializableClasses;
using UnityEngine;

/// <summary>
/// Sends level device statistics to a server for testing
/// </summary>
public static class LevelStatistics
{
    /// <summary>
    /// List containing recent run level information sent backr
    /// </summary>
    private static List<LevelData> levelDataSent = new List<LevelData>();

    /// <summary>
    /// PlanetX player data
    /// </summary>
    public static PXData pxData;

    /// <summary>
    /// Loads player info on load
    /// </summary>
    static LevelStatistics()
    {
        PXData data;

        if (PlanetXSaving.LoadFromFile(out data))
        {
            pxData = data;
        } 
        else
        {
            pxData = new PXData();
        }
    }

    public static void LevelCompleted(LevelData data)
    {
        if (pxData.dataUnhandled == null)
        {
            pxData.dataUnhandled = new List<LevelData>();
        }
        if (pxData.dataToSend == null)
        {
            pxData.dataToSend = new List<LevelData>();
        }

        pxData.dataToSend.Add(data);
        pxData.dataUnhandled.Add(data);
        PlanetXSaving.SaveToFile(pxData);
        
        if (Client.instance)
        {
            Client.instance.SendLevelData(data);
            levelDataSent.Add(data);
        }

        // Checks for new medals etc.
        pxData.HandleLevelData();
    }

    public static void RemoveSentData(int _levelNumber)
    {
        for (var i = 0; i < pxData.dataUnhandled.Count; i++)
        {
            if (pxData.dataUnhandled[i].levelNumber == _levelNumber && levelDataSent.Contains(pxData.dataUnhandled[i]))
            {
                pxData.dataUnhandled.RemoveAt(i);
                break;
            }
        }
    }

    public static void SendUnhandledData()
    {
        for (var i = 0; i < pxData.dataUnhandled.Count; i++)
        {
            if (!levelDataSent.Contains(pxData.dataUnhandled[i]))
            {
                Client.instance.SendLevelData(pxData.dataUnhandled[i]);
                levelDataSent.Add(pxData.dataUnhandled[i]);
            }
        }
    }

    public static void SendStats()
    {
        if (pxData == null)
        {
            PXData data;
            if (PlanetXSaving.LoadFromFile(out data))
            {
                pxData = data;
            }
            else
            {
                pxData = new PXData();
            }
        }

        if (pxData.dataToSend != null && pxData.dataToSend.Count > 0)
        {
            var send = new EmailSender();
            send.Send(pxData.dataToSend);
        }
        else
        {
            Debug.Log("No data to send");
        }
    }

    public static int GetDataCount
    {
        get
        {
            if (pxData.dataUnhandled != null)
            {
                return pxData.dataUnhandled.Count;
            }
            return 0;
        }
    }

    /// <summary>
    /// Retrieves personal best values for a level (with minimum of platforms)
    /// </summary>
    /// <param name="levelNumber">Level to retrieve</param>
    /// <returns>Data containing personal best times</returns>
    public static LevelData GetPersonalBestPlatforms(uint levelNumber)
    {
        return pxData.personalBestPlatforms[levelNumber];
    }

    /// <summary>
    /// Retrieves personal best times for a level
    /// </summary>
    /// <param name="levelNumber">Level to retrieve</param>
    /// <returns>Data containing personal best times</returns>
    public static LevelData GetPersonalBestSpeed(uint levelNumber)
    {
        return pxData.personalBestSpeed[levelNumber];
    }
}
