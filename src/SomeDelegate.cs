/// <summary>
/// 委托
/// </summary>
public delegate void SomeDelegate();
