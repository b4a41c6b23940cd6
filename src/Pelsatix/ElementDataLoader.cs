/*
 * Downloads a CSV from csvUrl in a coroutine started in Start and parses each row after the header
 * into PropertiesData. After all rows are parsed it raises the static OnDataLoaded event. Numeric
 * fields that fail to parse become 0 instead of dropping the row, and string fields are trimmed.
 * Listeners must subscribe before the download finishes. The event is not raised when the request
 * fails, and the list then stays empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using UnityEngine.UI;

namespace Pelsatix
{
    [System.Serializable]
    public class PropertiesData
    {
        public string Name;
        public float AtomicNumber;
        public float MassNumber;
        public int ElectronNumber;
        public int ProtonNumber;
        public int NeutronNumber;
        public string Group;
        public string StandardState;
        public string Block;
        public float MeltingPointCelsius;
        public float boilingPointCelsius;
        public float EnergyLevel;
        public float ElectroNegativity_KJperMol;
        public float ElectronAffinity_KJperMol;
        public float IonizationEnergy_KJperMol;
        public float AtomicRadius;
        public string SpecificGroup;
    }

    public class ElementDataLoader : MonoBehaviour
    {
        public string csvUrl;
        public List<PropertiesData> elements = new List<PropertiesData>();
        /// <summary>
        /// Static, so it is shared by every loader instance and fires once for each loader that
        /// finishes. Each loader still keeps its own elements list.
        /// </summary>
        public static Action OnDataLoaded;

        void Start()
        {
            StartCoroutine(LoadCSVFromWeb());
        }

        /// <summary>
        /// The using declaration disposes the request when the coroutine ends, including on the
        /// early yield break after an error.
        /// </summary>
        IEnumerator LoadCSVFromWeb()
        {
            using UnityWebRequest www = UnityWebRequest.Get(csvUrl);
            yield return www.SendWebRequest();

            // Any non-success result ends loading with only an error log; nothing is retried.
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Failed to download CSV: " + www.error);
                yield break;
            }

            // With CRLF line ends, the trailing '\r' falls in the 17th field and is removed by
            // Trim.
            string[] data = www.downloadHandler.text.Split('\n');

            for (int i = 1; i < data.Length; i++)
            {
                string[] row = data[i].Split(',');
                if (row.Length >= 17)
                {
                    try
                    {
                        // The parse helpers return a fallback instead of throwing. For example,
                        // "n/a" in column 8 gives MeltingPointCelsius 0, and the row is still
                        // added.
                        PropertiesData element = new PropertiesData
                        {
                            Name = row[0].Trim(),
                            AtomicNumber = TryParseFloat(row[1], 0),
                            MassNumber = TryParseFloat(row[2], 0),
                            ElectronNumber = TryParseInt(row[3], 0),
                            ProtonNumber = TryParseInt(row[4], 0),
                            NeutronNumber = TryParseInt(row[5], 0),
                            Group = row[6].Trim(),
                            Block = row[7].Trim(),
                            MeltingPointCelsius = TryParseFloat(row[8], 0),
                            boilingPointCelsius = TryParseFloat(row[9], 0),
                            EnergyLevel = TryParseFloat(row[10], 0),
                            ElectroNegativity_KJperMol = TryParseFloat(row[11], 0),
                            ElectronAffinity_KJperMol = TryParseFloat(row[12], 0),
                            IonizationEnergy_KJperMol = TryParseFloat(row[13], 0),
                            AtomicRadius = TryParseFloat(row[14], 0),
                            StandardState = row[15].Trim(),
                            SpecificGroup = row[16].Trim()
                        };

                        elements.Add(element);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogWarning($"Line {i + 1} failed: {data[i]}\n{ex.Message}");
                    }
                }
            }

            Debug.Log("CSV Loaded. Elements count: " + elements.Count);
            // Raised even when no row parsed, so listeners should check elements.Count.
            OnDataLoaded?.Invoke(); // Notify loaded
        }

        /// <summary>
        /// After parsing, a real value of 0 cannot be told apart from a field that failed.
        /// </summary>
        private float TryParseFloat(string input, float fallback = 0f)
        {
            // Decimals are read with a point whatever the device's culture, and a blank field gives
            // the fallback value.
            return float.TryParse(input.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float result) ? result : fallback;
        }

        /// <summary>
        /// Uses integer style in the current culture, so "12.0" or a blank field gives the fallback
        /// of 0.
        /// </summary>
        private int TryParseInt(string input, int fallback = 0)
        {
            return int.TryParse(input.Trim(), out int result) ? result : fallback;
        }
    }
}
