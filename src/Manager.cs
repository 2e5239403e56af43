/*
 * Holds the player's whole game state as public fields on one scene-wide instance, and saves it to
 * or loads it from a binary file named player.sav under Application.persistentDataPath. Saving
 * packs the fields into a PlayerData object with one int array, one float array and a three-entry
 * array holding the local day, hour and minute. Loading reads each array back with a separate open
 * and deserialize, then copies the values to the fields by the same indices. Start loads the save,
 * or resets and starts the tutorial when no save exists. The game saves on quit and on loss of
 * focus, stamping the close time first. PlayerDataBinder limits which type name the formatter will
 * bind while loading.
 */
using System.IO;
using UnityEngine;
using System; 
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary; 

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so each Manager that wakes replaces the reference every other script uses
    /// to read and write game state.
    /// </summary>
    public static Manager instance;
       public int damagePerSecond;
    public int mineLevel;
    public int houseLevel;
    public int tavernLevel;
    public int workers;
    public int diamonds;
    public int never;
    public int rated;
    public int code;
    public int bonusHouse;
    public int bonusTavern;
    /// <summary>
    /// timeWhenClosedGame and timeWhenOpenGame are whole seconds since the Unix epoch, computed
    /// from epochStart in this class.
    /// </summary>
    public int timeWhenClosedGame;
    public int timeWhenOpenGame;
    public int timeLeftHouse;
    public int timeLeftTavern;
    /// <summary>
    /// Used as a flag: Shop.CheckIfIsBuilding treats the value 1 as a house build in progress and
    /// locks the house button.
    /// </summary>
    public int isBuildingHouse;
    public int isBuildingTavern;
    public int timeWhenClickedHouse;
    public int timeWhenClickedTavern;
    public int cur_time;

    /// <summary>
    /// These defaults are overwritten by Load from a save, or by Reset.GameReset when no save
    /// exists.
    /// </summary>
    public float enemyHP = 100f;
    public float startHP = 100f;
    public float enemy2HP = 100f;
    public float enemy2startHP = 100f;
    public int damage = 20;
    public int level = 1;
    public int money = 100;
    public int wood = 10;
    public int stone = 10;
    public int food = 10;
    public int enemyLevel = 1;
    public float playerMaxHP = 10f;
    public float playerCurrentHp = 10f;
    public int playerAttack = 10;
    public int clicks = 3;
    /// <summary>
    /// Rewards casts this to int before multiplying, so any value from 1 up to below 2 counts as 1.
    /// </summary>
    public float estimatedReward = 1.05f;
    public float estimatedRewardEnemy = 1.02f;
    /// <summary>
    /// Day of month, hour and minute of local time at the last save, copied from
    /// PlayerData.timeSave.
    /// </summary>
    public int day;
    public int hour;
    public int minute;
    /// <summary>
    /// Unix epoch in UTC. Subtracting it from DateTime.UtcNow gives the seconds since the epoch,
    /// which are truncated to int.
    /// </summary>
    private System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    void Awake()
    {
        instance = this;
    }

    void Start() {


        // Load runs in Start rather than Awake because Unity runs Awake on active scene objects
        // before any Start. By then Reset, Tutorial and Click_Action have set the static instances
        // that Load calls through.
        Load();

        // Set after Load, so the open time copied from the save is replaced by the current time,
        // while the loaded timeWhenClosedGame is kept.
        timeWhenOpenGame = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
        
    
    }

    public void Save()
    {
       
        SaveManager();
    }

    void OnApplicationQuit()
    {

        // The close time is stamped before saving so that it is written into stats[18].
        timeWhenClosedGame = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
     
        Save();

    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Only losing focus stamps and saves, so the state is written out whenever the app goes to
        // the background; regaining focus does nothing here.
        if (!hasFocus)
        {
             timeWhenClosedGame = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
          
            Save();
        }
    }



public void Load()
    {

        // Each loader opens and deserializes the file on its own, and each returns null when the
        // file is missing.
        int[] timeContainer = LoadManagerTime();
        int[] statsContainer = LoadManagerInt();
        float[] floatContainer = LoadManagerFloat();
        

        // With no save file, GameReset fills in starting values and then saves them, which creates
        // the file for the next launch; the tutorial begins afterwards. The return skips the text
        // refresh below, but GameReset updates the texts itself.
        if (statsContainer == null || timeContainer == null)
        {
            Reset.instance.GameReset();
            Tutorial.instance.StartTutorial();
            return;
        }
        else
        {
            // These indices must match the ones PlayerData writes. Any reorder or new field needs
            // the same change on both sides, and a save holding fewer entries makes these reads
            // throw.
            damage = statsContainer[0];
            damagePerSecond = statsContainer[1];
            level = statsContainer[2];
            money = statsContainer[3];
            wood = statsContainer[4];
            stone = statsContainer[5];
            food = statsContainer[6];
            clicks = statsContainer[7];
            mineLevel = statsContainer[8];
            houseLevel = statsContainer[9];
            playerAttack = statsContainer[10];
            enemyLevel = statsContainer[11];
            tavernLevel = statsContainer[12];
            cur_time = statsContainer[13];
            workers = statsContainer[14];
            diamonds = statsContainer[15];
            never = statsContainer[16];
            rated = statsContainer[17];
            timeWhenClosedGame = statsContainer[18];
            timeWhenOpenGame = statsContainer[19];
            timeLeftHouse = statsContainer[20];
            timeLeftTavern = statsContainer[21];
            isBuildingHouse = statsContainer[22];
            isBuildingTavern = statsContainer[23];
            timeWhenClickedHouse = statsContainer[24];
            timeWhenClickedTavern = statsContainer[25];
            bonusHouse = statsContainer[26];
            bonusTavern = statsContainer[27];
            code = statsContainer[28];
            enemyHP = floatContainer[0];
            startHP = floatContainer[1];
            playerMaxHP = floatContainer[2];
            playerCurrentHp = floatContainer[3];
            estimatedReward = floatContainer[4];
            enemy2HP = floatContainer[5];
            enemy2startHP = floatContainer[6];
            estimatedRewardEnemy = floatContainer[7];
            // Day of month, hour and minute of the save's local timestamp.
            day = timeContainer[0];
            hour = timeContainer[1];
            minute = timeContainer[2];

        }

        // Refreshes the on-screen counters from the loaded values.
        Click_Action.instance.UpdateText();


    }

    public void SaveManager()
    {
        // Overwrites player.sav with a fresh PlayerData snapshot on every call; File.Create
        // truncates an existing file.
        BinaryFormatter bf = new BinaryFormatter(); 
        FileStream file = File.Create(Application.persistentDataPath + 
                                              "/player.sav");
        // Built from the static instance rather than this; the two are the same object once Awake
        // has run.
        PlayerData data = new PlayerData(instance); 
        bf.Serialize(file, data);
        file.Close();
    }

    public int[] LoadManagerInt()
    {
        // Logs the save folder to the Unity console.
        print(Application.persistentDataPath);
        if (File.Exists(Application.persistentDataPath + "/player.sav"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder decides which type the formatter may bind. A save that names another type
            // raises a SerializationException out of this method.
            bf.Binder = new PlayerDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath +
                                          "/player.sav", FileMode.Open);
            PlayerData data = bf.Deserialize(file) as PlayerData;

            return data.stats;
        }
        else
            return null;
        
    }
    

    public int[] LoadManagerTime()
    {
        print(Application.persistentDataPath);
        if (File.Exists(Application.persistentDataPath + "/player.sav"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new PlayerDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath +
                                          "/player.sav", FileMode.Open);
            PlayerData data = bf.Deserialize(file) as PlayerData;

            return data.timeSave;
        }
        else
            return null;
        
    }

   /// <summary>
   /// Application.Quit has no effect inside the editor. In a build, OnApplicationQuit then stamps
   /// the close time and saves.
   /// </summary>
   public void Quit() {
   Application.Quit();
}

   public float[] LoadManagerFloat()
    {
        if (File.Exists(Application.persistentDataPath + "/player.sav"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new PlayerDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath +
                                          "/player.sav", FileMode.Open);
            PlayerData data = bf.Deserialize(file) as PlayerData;

            return data.floatStats;
        }
         else
            return null;
        
    }
    
    /// <summary>
    /// Adds a flat amount of HP, clamped to playerMaxHP. Example: at current 8 and max 10, an
    /// amount of 5 gives 10 and an amount of 1 gives 9.
    /// </summary>
    public void HealPlayer(float ammount)
    {
        if (playerCurrentHp + ammount > playerMaxHP)
        {
            playerCurrentHp = playerMaxHP;
        }
        else
        {
            playerCurrentHp += ammount;
        }
    }

    /// <summary>
    /// Treats ammount as a fraction of playerMaxHP. Example: with max 10 and current 5, ammount
    /// 0.25 gives 7.5. From current 9, the same call would reach 11.5 and is clamped to 10.
    /// </summary>
    public void HealPlayerPercentage(float ammount)
    {
        if (playerCurrentHp + ammount * playerMaxHP > playerMaxHP)
        {
            playerCurrentHp = playerMaxHP;
        }
        else
        {
            playerCurrentHp += ammount * playerMaxHP;
        }
    }

    public void AddDamage(int value)
    {
        damage += value;
    }
}

/// <summary>
/// BinaryFormatter calls this for the type names it meets while deserializing. Only PlayerData's
/// full name maps back to a type; any other name it is asked about stops the load with an
/// exception.
/// </summary>
sealed class PlayerDataBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(PlayerData).FullName)
        {
            return typeof(PlayerData);
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

[System.Serializable]
public class PlayerData
{
    
    public int[] timeSave;
    public int[] stats;
    public float[] floatStats;
    /// <summary>
    /// The field initializer runs before the constructor body, so timeSave records the local clock
    /// at the moment of saving.
    /// </summary>
    public System.DateTime dateTime = System.DateTime.Now;
    

    /// <summary>
    /// Builds a snapshot of a Manager's fields for serialization. The index layout of stats,
    /// floatStats and timeSave is the file format that Manager.Load reads back, so the two lists
    /// must stay aligned.
    /// </summary>
    public PlayerData(Manager manager)
    {
        timeSave = new int[3];
        // Holds 29 ints at indices 0 to 28 and 8 floats at indices 0 to 7; Load reads exactly
        // these indices.
        stats = new int[29];
        floatStats = new float[8];
        stats[0] = manager.damage;
        stats[1] = manager.damagePerSecond;
        stats[2] = manager.level;
        stats[3] = manager.money;
        stats[4] = manager.wood;
        stats[5] = manager.stone;
        stats[6] = manager.food;
        stats[7] = manager.clicks;
        stats[8] = manager.mineLevel;
        stats[9] = manager.houseLevel;
        stats[10] = manager.playerAttack;
        stats[11] = manager.enemyLevel;
        stats[12] = manager.tavernLevel;
        stats[13] = manager.cur_time;
        stats[14] = manager.workers;
        stats[15] = manager.diamonds;
        stats[16] = manager.never;
        stats[17] = manager.rated;
        stats[18] = manager.timeWhenClosedGame;
        stats[19] = manager.timeWhenOpenGame;
        stats[20] = manager.timeLeftHouse;
        stats[21] = manager.timeLeftTavern;
        stats[22] = manager.isBuildingHouse;
        stats[23] = manager.isBuildingTavern;
        stats[24] = manager.timeWhenClickedHouse;
        stats[25] = manager.timeWhenClickedTavern;
        stats[26] = manager.bonusHouse;
        stats[27] = manager.bonusTavern;
        stats[28] = manager.code;
        floatStats[0] = manager.enemyHP;
        floatStats[1] = manager.startHP;
        floatStats[2] = manager.playerMaxHP;
        floatStats[3] = manager.playerCurrentHp;
        floatStats[4] = manager.estimatedReward;
        floatStats[5] = manager.enemy2HP;
        floatStats[6] = manager.enemy2startHP;
        floatStats[7] = manager.estimatedRewardEnemy;
        timeSave[0] = dateTime.Day;
        timeSave[1] = dateTime.Hour;
        timeSave[2] = dateTime.Minute;

    }

}
