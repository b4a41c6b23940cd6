using Script.Helper;
using UnityEngine;

/// <summary>
/// Reversible and irreversible processes (definitions as Inspector texts). The reversible one is a gas expanded and then
/// compressed so slowly that it stays at one temperature: the piston goes out and back over a cycle, the work the gas does
/// on the way out (nRT ln(V2/V1)) is all given back on the way in, and gas and surroundings end as they began. The
/// irreversible one is a block sliding to a stop on a rough floor (SlidingFrictionController): its motion turns into heat
/// that never pushes it back. Each Show shows its process alone and starts it from the beginning.
/// </summary>
public class ReversibleAndIrreversibleProcessController : MonoBehaviour
{
    public string reversibleProcessDefinition;
    public string irreversibleProcessDefinition;
    public SlidingFrictionController SlidingFrictionController;
    [SerializeField] private GameObject reversibleProcessView;
    [SerializeField] private Transform piston;
    [SerializeField] private float moles = 1f;
    [SerializeField] private float temperature = 300f;
    [SerializeField] private float smallVolume = 0.01f;
    [SerializeField] private float largeVolume = 0.02f;
    [SerializeField] private float cycleSeconds = 8f;

    private float time, volume, work;

    public void ShowReversibleProcess()
    {
        SlidingFrictionController.gameObject.SetActive(false);
        reversibleProcessView.SetActive(true);
        time = work = 0f;
        volume = smallVolume;
        Place();
    }

    public void ShowIrreversibleProcess()
    {
        reversibleProcessView.SetActive(false);
        SlidingFrictionController.gameObject.SetActive(true);
        SlidingFrictionController.ResetStaticFrictionObjPosition();
    }

    private void Update()
    {
        if (!reversibleProcessView.activeSelf) return;
        time += Time.deltaTime;
        // Out and back in each cycle, as slowly at the turns as a quasi-static change needs.
        float next = smallVolume + (largeVolume - smallVolume) * (1f - Mathf.Cos(2f * Mathf.PI * time / cycleSeconds)) / 2f;
        // The work of each small step at the mean volume's pressure: p dV with p = nRT/V.
        work += GasProcess.Pressure(moles, temperature, (volume + next) / 2f) * (next - volume);
        volume = next;
        Place();
    }

    private void Place() => piston.localPosition = new Vector3(0f, volume / smallVolume, 0f);
}
