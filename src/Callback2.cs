/// <summary>
/// 只带两个参数的委托
/// </summary>
public delegate void Callback<T, U>( T arg1, U arg2 );
