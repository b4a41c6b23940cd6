using UnityEngine;

/// <summary>
/// The second law: Carnot's, Planck's, Clausius's and Kelvin's statements (Inspector texts), shown beside a billiard break,
/// whose ordered rack scatters and never gathers again by itself.
/// </summary>
public class SecondLawOfThermodynamics : MonoBehaviour
{
    public string carnotsStatement;
    public string plancksStatement;
    public string clausiusStatement;
    public string kelvinsStatement;
    public BilliardController billiardController;
}
