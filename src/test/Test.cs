/*
 * Hides every object in both serialized arrays when the scene starts; ArrowObjectActivity is
 * public, so the arrow objects can be hidden again later.
 */
using UnityEngine;

namespace test
{
    public class Test : MonoBehaviour
    {
        [SerializeField] private GameObject[] objects;
        


        [SerializeField]private GameObject[] Arrowobjects;
        void Start()
        {
            if (objects != null)
            {
                foreach (var obj in objects)
                {
                    obj.SetActive(false);
                }
            }
            
            
            ArrowObjectActivity();
            
            
        }
        
        
        
        public void ArrowObjectActivity()
        {
            // A null array is skipped and an empty one does nothing.
            if (Arrowobjects != null)
            {
                foreach (var o in Arrowobjects)
                {
                    o.SetActive(false);
                }
            }
        }
        
        
        
        
    }
}
