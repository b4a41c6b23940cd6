/*
 * Each frame writes the offset vector from b to a into offsetText, after a fixed prefix.
 */
using TMPro;
using UnityEngine;

public class OffsetText : MonoBehaviour
{
    [SerializeField] TMP_Text offsetText;
    [SerializeField] Transform a;
    [SerializeField] Transform b;
    public Vector3 offset;

    // Update is called once per frame
    void Update()
    {
        offset = a.position - b.position;
        offsetText.text = "miY - " + offset.ToString();
    }
}
