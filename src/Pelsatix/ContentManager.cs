using UnityEngine;

namespace Pelsatix
{
    /// <summary>
    /// Shows one of its contents, the one at CurrentPosIndex, and hides the others; the myButtons under it
    /// set the index.
    /// </summary>
    public class ContentManager : MonoBehaviour
    {
        public GameObject[] contents;

        int currentPosIndex;

        public int CurrentPosIndex
        {
            get { return currentPosIndex; }
            set
            {
                currentPosIndex = value;
                Show();
            }
        }

        void Start()
        {
            Show();
        }

        void Show()
        {
            for (int i = 0; i < contents.Length; i++)
                contents[i].SetActive(i == currentPosIndex);
        }
    }
}
