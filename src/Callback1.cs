/// <summary>
/// 只带一个参数的委托
/// </summary>
public delegate void Callback<T>( T arg1 );
