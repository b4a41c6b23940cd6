/*
 * Drives ion and electron spawning for one electrode. At start it spawns an electron, then one
 * second later a second electron together with a Zn ion and a Cl ion. Each electron that enters
 * this object's trigger is moved back to the electron spawn point with RouteNumber set to 1,
 * counted, and the four molecule limits are checked. Each spawned object is parented to its spawn
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsatix
{
    public class ZnElectrodeIonGen : MonoBehaviour
    {
        //Generate Point
        public Transform Zn_Ion_Gen_Point;
        public Transform H_Ion_Gen_Point;
        public Transform Na_Ion_Gen_Point;
        public Transform Cl_Ion_Gen_Point;
        public Transform Electron_Gen_Point;

        //Electron Route
        public Transform ElectronRoute;

        //Compound
        public GameObject Zn_Ion;
        public GameObject H_Ion;
        public GameObject Cl_Ion;
        public GameObject Na_Ion;
        public GameObject Electron;

        // Electron Count
        private int ElectronCount = 0;

        //Molecule Limit
        public moleculeLimit ZnMoleculeLimit;
        public moleculeLimit HMoleculeLimit;
        public moleculeLimit NaMoleculeLimit;
        public moleculeLimit ClMoleculeLimit;


        void Start()
        {
            StartCoroutine(FirstElectronGen());
        }


        private void Update()
        {
            // Two arrivals are needed for a batch: the count goes 1, then 2, which spawns one ion
            // of each kind. Resetting to 0 means the next batch again needs two, even if three
            // arrived in one frame.
            if(ElectronCount > 1)
            {
                GenZn();
                GenH();
                GenNa();
                GenCl();
                ElectronCount = 0;
            }
        }
        public void GenZn()
        {
            GameObject Zn = Instantiate(Zn_Ion, Zn_Ion_Gen_Point.position, Zn_Ion_Gen_Point.rotation);
            // The ion is placed at the point first and then parented, so it keeps that world
            // position and moves with the point afterwards.
            Zn.transform.parent = Zn_Ion_Gen_Point;
        }
        public void GenH() 
        {
            GameObject H = Instantiate(H_Ion, H_Ion_Gen_Point.position, H_Ion_Gen_Point.rotation);
            H.transform.parent = H_Ion_Gen_Point;
        }
        public void GenNa()
        {
            GameObject Na = Instantiate(Na_Ion, Na_Ion_Gen_Point.position, Na_Ion_Gen_Point.rotation);
            Na.transform.parent = Na_Ion_Gen_Point;
        }
        public void GenCl()
        {
            GameObject Cl = Instantiate(Cl_Ion, Cl_Ion_Gen_Point.position, Cl_Ion_Gen_Point.rotation);
            Cl.transform.parent = Cl_Ion_Gen_Point;
        }

        //Electron
        public void GenElectron()
        {
            GameObject A_Electron = Instantiate(Electron, Electron_Gen_Point.position, Electron_Gen_Point.rotation);
            A_Electron.transform.parent = Electron_Gen_Point;
            // The Electron prefab must carry DanielCellElectronControl. Each new electron is
            // handed the shared route.
            A_Electron.GetComponent<DanielCellElectronControl>().ElectronRoute = ElectronRoute;
        }


        /// <summary>
        /// Runs as a coroutine, so the second electron and the first Zn and Cl ions appear one
        /// second after the first electron.
        /// </summary>
        IEnumerator FirstElectronGen()
        {
            GenElectron();
            yield return new WaitForSeconds(1.0f);
            GenElectron();
            GenZn();
            GenCl();
        }


        private void OnTriggerEnter(Collider collision)
        {
            // Only colliders tagged "Electron" count, so other objects passing through the trigger
            // spawn nothing.
            if (collision.gameObject.tag == "Electron")
            {
                DanielCellElectronControl danielCellElectronControl = collision.gameObject.GetComponent<DanielCellElectronControl>();
                // The electron is moved back to the start of its route and set to RouteNumber 1,
                // so it is reused instead of destroyed.
                collision.transform.position = Electron_Gen_Point.position;
                danielCellElectronControl.RouteNumber = 1;

                ElectronCount += 1;



                // The limits are checked on every arrival, before Update decides whether to spawn
                // a new batch.
                ZnMoleculeLimit.Check();
                HMoleculeLimit.Check();
                NaMoleculeLimit.Check();
                ClMoleculeLimit.Check();
            }
        }
    }
}
