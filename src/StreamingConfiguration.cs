using UnityEngine;
using System.Collections.Generic;

public class StreamingConfiguration : MonoBehaviour
{
    public static StreamingConfiguration instance;

    public TextAsset configurationFile;
    
    public Dictionary<string, string> dictionary;

    void Awake ()
    {
        instance = this;
        
        // Loaded in Awake so other scripts' Start methods can read values.
        UpdateConfiguration ();
    }
    
    void OnDestroy ()
    {
        instance = null;
    }

    void UpdateConfiguration ()
    {
        ByteReader br = new ByteReader(configurationFile);
        dictionary = br.ReadDictionary();
    }
    
    #region Public helpers
    
    /// <summary>
    /// A missing key logs a warning and returns 0. Values are read with a dot as decimal point,
    /// whatever the device's culture; float.Parse throws on text it cannot parse.
    /// </summary>
    public static float GetFloat (string name)
    {
        if (instance.dictionary.ContainsKey(name))
        {
            return float.Parse(instance.dictionary[name], System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            Debug.LogWarning(string.Format("Key '{0}' not found in the configuration", name));
            return 0;
        }
    }
    
    #endregion
}
