/*
 * Downloads a CSV from csvUrl in a coroutine started in Start and parses rows after the header
 * into a private serialized list shown in the Inspector. Parsing is strict: a malformed number
 * drops the whole row with a warning. Rows with fewer than 17 fields are skipped with no log. No
 * event or public member exposes the result once loading ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

namespace Pelsatix
{
    public class ElementDataLoaderFromGoogleDrive : MonoBehaviour
    {
        /// <summary>
        /// The response body is parsed as CSV whatever it contains. A page with too few commas per
        /// line yields no elements and raises no error.
        /// </summary>
        [Tooltip("Format: https://drive.google.com/uc?export=download&id=YOUR_FILE_ID")]
        [Header("Paste your Google Drive direct download link here")]
        public string csvUrl;

        [Header("Parsed Element List")]
        [SerializeField] private List<GoogleDriveElement> elements = new List<GoogleDriveElement>();

        void Start()
        {
            StartCoroutine(LoadCSVFromWeb());
        }

        IEnumerator LoadCSVFromWeb()
        {
            using UnityWebRequest www = UnityWebRequest.Get(csvUrl);
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Failed to download CSV: " + www.error);
                yield break;
            }

            string[] data = www.downloadHandler.text.Split('\n');

            for (int i = 1; i < data.Length; i++)
            {
                string[] row = data[i].Split(',');
                if (row.Length >= 17)
                {
                    try
                    {
                        // float.Parse and int.Parse accept surrounding whitespace by default, so
                        // only the string fields are trimmed. An empty numeric field throws, and
                        // the row is dropped.
                        GoogleDriveElement element = new GoogleDriveElement
                        {
                            Name = row[0].Trim(),
                            AtomicNumber = float.Parse(row[1], CultureInfo.InvariantCulture),
                            MassNumber = float.Parse(row[2], CultureInfo.InvariantCulture),
                            ElectronNumber = int.Parse(row[3]),
                            ProtonNumber = int.Parse(row[4]),
                            NeutronNumber = int.Parse(row[5]),
                            Group = row[6].Trim(),
                            Block = row[7].Trim(),
                            MeltingPointCelsius = float.Parse(row[8], CultureInfo.InvariantCulture),
                            boilingPointCelsius = float.Parse(row[9], CultureInfo.InvariantCulture),
                            EnergyLevel = float.Parse(row[10], CultureInfo.InvariantCulture),
                            ElectroNegativity_KJperMol = float.Parse(row[11], CultureInfo.InvariantCulture),
                            ElectronAffinity_KJperMol = float.Parse(row[12], CultureInfo.InvariantCulture),

                            IonizationEnergy_KJperMol = float.Parse(row[13], CultureInfo.InvariantCulture),
                            AtomicRadius = float.Parse(row[14], CultureInfo.InvariantCulture),
                            StandardState = row[15].Trim(),
                            SpecificGroup = row[16].Trim()
                        };
                        elements.Add(element);
                    }
                    catch
                    {
                        // i + 1 is the 1-based line in the file, because index 0 is the header.
                        Debug.LogWarning($"Error parsing line {i + 1}: {data[i]}");
                    }
                }
            }

            Debug.Log($"Loaded {elements.Count} elements from CSV.");
        }

        void Update()
        {
        }
    }

    [System.Serializable]
    public class GoogleDriveElement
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
}
