/// <summary>
/// Three choices: ORBIT, AREA and PERIOD, with ORBIT as default.
/// </summary>
public enum Law
{
    ORBIT,
    AREA,
    PERIOD
}
