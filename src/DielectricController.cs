using UnityEngine;

/// <summary>
/// A capacitor with a dielectric between its plates: the switch connects the battery, which charges the plates and
/// turns the dielectric's dipoles along the field; once the switch is open, discharging lets them fall back.
/// </summary>
public class DielectricController : MonoBehaviour
{
    [SerializeField] private Transform switchCable;
    [SerializeField] private Transform switchCableConnector;
    [SerializeField] private GameObject plateCharges;
    [SerializeField] private Transform[] dipoles;
    [Tooltip("Direction of the field between the plates, from the positive plate to the negative one")]
    [SerializeField] private Vector3 fieldDirection = Vector3.down;

    private bool isSwitchOn;
    private bool isCharged;
    private Vector3 switchOriPosition;
    private Quaternion[] restRotations;

    private void Awake()
    {
        switchOriPosition = switchCable.position;
        restRotations = new Quaternion[dipoles.Length];
        for (int i = 0; i < dipoles.Length; i++)
        {
            restRotations[i] = dipoles[i].localRotation;
        }
    }

    /// <summary>
    /// Toggles the switch and returns the new state; closing it charges the capacitor.
    /// </summary>
    public bool SetSwitchOnOff()
    {
        switchCable.position = isSwitchOn ? switchOriPosition : switchCableConnector.position;
        isSwitchOn = !isSwitchOn;
        if (isSwitchOn)
        {
            isCharged = true;
            plateCharges.SetActive(true);
            foreach (Transform dipole in dipoles)
            {
                dipole.rotation = Quaternion.LookRotation(fieldDirection);
            }
        }
        return isSwitchOn;
    }

    /// <summary>
    /// Empties the plates and lets the dipoles fall back; nothing happens while the switch is closed or the
    /// capacitor is not charged.
    /// </summary>
    public void Discharge()
    {
        if (isSwitchOn || !isCharged) return;
        isCharged = false;
        plateCharges.SetActive(false);
        for (int i = 0; i < dipoles.Length; i++)
        {
            dipoles[i].localRotation = restRotations[i];
        }
    }
}
