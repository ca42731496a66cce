/*
 * Lists station kinds; the exam station, value zero, is the only one.
 */
namespace Evvetia.Common.Infrastructure.Enums
{
	public enum StationType
	{
		ExamStation = 0
	}
}
