using UnityEngine;

public class Element : MonoBehaviour
{
    public string group;
    public string specificGroup;
    public string block;
    public float meltingPointCelsius;
    public float boilingPointCelsius;
    public GameObject elementButton; //Our prefab of the element

    //We initialize our element here
    public Element(float meltingPointCelsius, float boilingPointCelsius, GameObject elementButton, string group, string specificGroup, string block)
    {
        this.meltingPointCelsius = meltingPointCelsius;
        this.boilingPointCelsius = boilingPointCelsius;
        this.elementButton = elementButton;
        this.group = group;
        this.specificGroup = specificGroup;
        this.block = block;
    }

    //Returns the state of the element depending on the temperature provided
    public string GetState(float temperatureCelsius)
    {
        // Melting point counts as liquid and boiling point as gas, e.g. melt 0 and boil 100: 0 is
        // liquid, 100 is gas.
        if (temperatureCelsius < this.meltingPointCelsius)
        {
            return "solid";
        }

        if (temperatureCelsius >= this.meltingPointCelsius && temperatureCelsius < this.boilingPointCelsius)
        {
            return "liquid";
        }
        // temperatureCelsius >= this.boilingPointCelsius
        return "gas";
    }

}
