using System.Collections;
/// <summary>
/// 由GameInterface执行的协程
/// </summary>
public delegate IEnumerator MonoCoroutine(ParamTable pt);
