/// <summary>
/// Общие расширения (подключается через using static).
/// </summary>
public static class CommonExtensions
{
}
