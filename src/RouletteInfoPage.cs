/*
 * Fills twelve labels: index i gets FixedRoulette key 106-i and index i+6 gets 206-i, so i=0 reads
 * 106 and 206 and i=5 reads 101 and 201. Each value is formatted with commas, and numText needs at
 * least 12 entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouletteInfoPage : MonoBehaviour {
    public Text[] numText;
    // Use this for initialization
    void Awake()
    {
        for (int i = 0; i < 6; i++)
        {
            numText[i].text = ((double)Common.Settings.CSSettingsV3.Roulette.FixedRoulette[106 - i].Value).ExFormatNumberWithComma();
            numText[i + 6].text = ((double)Common.Settings.CSSettingsV3.Roulette.FixedRoulette[206 - i].Value).ExFormatNumberWithComma();
        }
    }
}
