/// <summary>
/// Empty base class shared by the serializable settings and data classes.
/// </summary>
public abstract class DataAbstract
{

}
