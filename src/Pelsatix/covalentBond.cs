/*
 * Animates two hydrogen objects toward their bonded positions once bond() is called, and shows
 * bondText while bonding. Reset snaps both back to their start positions, hides the text and stops
 * the animation.
 */
using UnityEngine;

namespace Pelsatix
{
    public class covalentBond : MonoBehaviour
    {
        public GameObject Hydrogen_Left;
        public GameObject Hydrogen_Right;
        public Transform bonded_Left;
        public Transform bonded_Right;


        public Transform start_Left;
        public Transform start_Right;


        public GameObject bondText;

        bool doBond;
        // Start is called once before the first execution of Update after the MonoBehaviour is created
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (doBond)
            {
                // Time.deltaTime as the Lerp factor moves each atom a fraction of the remaining
                // gap each frame, about 1/60 at 60 fps. Movement slows as it nears the target and
                // keeps running after arrival.
                Hydrogen_Right.transform.position = Vector3.Lerp(Hydrogen_Right.transform.position, bonded_Right.position, Time.deltaTime);
                Hydrogen_Left.transform.position = Vector3.Lerp(Hydrogen_Left.transform.position, bonded_Left.position, Time.deltaTime);
                bondText.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is added or
        /// reset.
        /// </summary>
        public void Reset()
        {
            Hydrogen_Right.transform.position = start_Right.position;
            Hydrogen_Left.transform.position = start_Left.position;
            bondText.gameObject.SetActive(false);
            doBond = false;
        }
        /// <summary>
        /// Only sets the flag; Update moves the atoms on the following frames.
        /// </summary>
        public void bond()
        {
            doBond = true;
        }
    }
}
