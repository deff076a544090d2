/// <summary>
/// The category of a Stat (Stat.m_Category). No code names a value or reads the field.
/// </summary>
public enum EStatCategory
{
}
