using UnityEngine;

/// <summary>
/// Non-oscillatory motion: the definitions of rotational, linear, translational and circular motion (Inspector texts),
/// and one child view of each, of which the Show methods keep just one shown.
/// </summary>
public class NonOscillatoryMotion : MonoBehaviour
{
    public string rotationalMotionDefinition;
    public string linearMotionDefinition;
    public string translationMotionDefinition;
    public string circularMotionDefinition;
    [SerializeField] private GameObject rotationalMotionSection;
    [SerializeField] private GameObject linearMotionSection;
    [SerializeField] private GameObject translationMotionSection;
    [SerializeField] private GameObject circularMotionSection;

    public void ShowRotationalMotionSection() => Show(rotationalMotionSection);
    public void ShowLinearMotionSection() => Show(linearMotionSection);
    public void ShowTranslationMotionSection() => Show(translationMotionSection);
    public void ShowCircularMotionSection() => Show(circularMotionSection);

    private void Show(GameObject section)
    {
        foreach (var view in new[] { rotationalMotionSection, linearMotionSection, translationMotionSection, circularMotionSection })
            view.SetActive(view == section);
    }
}
