/// <summary>
/// Creates one shared instance of T with its parameterless constructor on the first Instance read,
/// and returns that same instance on every later read.
/// </summary>
public class Singleton<T> where T : class, new()
{
    #region Data members

    private static T instance;

    #endregion

    #region Properties

    //  return the single instance of our type
    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = new T();

            return instance;
        }
    }
    #endregion

    #region Public methods

    public void Idle()
    {
    }
    #endregion
}
