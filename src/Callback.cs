/// <summary>
/// A callback with no argument.
/// </summary>
public delegate void Callback();

/// <summary>
/// A callback with one argument.
/// </summary>
public delegate void Callback<T>(T arg);
