namespace Evvetia.Common.Infrastructure.Enums
{
	/// <summary>
	/// Причина завершения экзамена.
	/// </summary>
	public enum EndExamReason
	{
		None = 0,
		Normal = 1,
		Blank = 2,
		Complete = 3,
		GosExamEnd = 4
	}
}
