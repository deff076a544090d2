/// <summary>
/// How a Stat is shown in the profile (Stat.m_ProfileFormat). No code names a value or reads the field.
/// </summary>
public enum EProfileFormat
{
}
