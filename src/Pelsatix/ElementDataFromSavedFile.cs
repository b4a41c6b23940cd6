/*
 * Loads element data from a CSV text asset in Start into a serializable list, one entry per data
 * row. The first line is treated as a header. Rows with fewer than 17 comma-separated fields are
 * skipped without a log, and a row with any unparsable number is dropped with a warning. Fields
 * are split on plain commas, so a comma inside a field moves every later column one place right.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


namespace Pelsatix
{
    public class ElementDataFromSavedFile : MonoBehaviour
    {
        public TextAsset csvFile;

        public List<myElementsFromSavedData> elements = new List<myElementsFromSavedData>();

        void Start()
        {
            // Splitting on '\n' alone leaves a '\r' at the end of each line of a CRLF file. That
            // '\r' ends up in SpecificGroup, the last field, which is stored untrimmed. A trailing
            // newline gives an empty last line with one field, and that line is skipped.
            string[] data = csvFile.text.Split('\n');

            for (int i = 1; i < data.Length; i++) // Bắt đầu từ 1 để bỏ qua tiêu đề
            {
                string[] row = data[i].Split(',');
                // Fields past the 17th are ignored; for example, a row with 18 fields still loads.
                if (row.Length >= 17)
                {
                    // Any field that fails to parse drops the whole row. Decimals are read with a
                    // point whatever the device's culture, as the file writes them.
                    try
                    {


                        // The three counts use int.Parse in the current culture, so "12.0" or an
                        // empty field throws and drops the row.
                        myElementsFromSavedData element = new myElementsFromSavedData
                        {
                            Name = row[0],
                            AtomicNumber = float.Parse(row[1], CultureInfo.InvariantCulture),
                            MassNumber = float.Parse(row[2], CultureInfo.InvariantCulture),

                            ElectronNumber = int.Parse(row[3]),
                            ProtonNumber = int.Parse(row[4]),
                            NeutronNumber = int.Parse(row[5]),
                            Group = row[6],
                            Block = row[7],

                            MeltingPointCelsius = float.Parse(row[8], CultureInfo.InvariantCulture),
                            boilingPointCelsius = float.Parse(row[9], CultureInfo.InvariantCulture),
                            EnergyLevel = float.Parse(row[10], CultureInfo.InvariantCulture),
                            ElectroNegativity_KJperMol = float.Parse(row[11], CultureInfo.InvariantCulture),
                            ElectronAffinity_KJperMol = float.Parse(row[12], CultureInfo.InvariantCulture),

                            IonizationEnergy_KJperMol = float.Parse(row[13], CultureInfo.InvariantCulture),
                            AtomicRadius = float.Parse(row[14], CultureInfo.InvariantCulture),
                            StandardState = row[15],
                            SpecificGroup = row[16]
                        };
                        elements.Add(element);
                    }
                    catch
                    {
                        Debug.LogWarning(string.Format($"Error parsing line {i + 1}: {data[i]}"));
                    }
                }
            }
        }

        void Update()
        {

        }
    }

    [System.Serializable]
    public class myElementsFromSavedData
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
