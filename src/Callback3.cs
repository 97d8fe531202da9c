/// <summary>
/// 只带三个参数的委托
/// </summary>
public delegate void Callback<T, U, V>( T arg1, U arg2, V arg3 );
