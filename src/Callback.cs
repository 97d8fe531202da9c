/// <summary>
/// 不需要参数的委托
/// </summary>
public delegate void Callback();
