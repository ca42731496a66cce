namespace Evvetia.Common.Observer
{
	/// <summary>
	/// Наблюдатель за экзаменом (регистрируется в контейнере единственным экземпляром).
	/// </summary>
	public class ExamTracker
	{
	}
}
