using System.Windows.Forms;
using Evvetia.Common.MVP.Interfaces;

namespace Evvetia.Common.MVP.Presenters
{
    /// <summary>
    /// Presenter of one view. Given a parent, the view's control is placed in it.
    /// </summary>
    public class BasePresenter<TView> where TView : IView
    {
        protected TView _view;

        public BasePresenter(TView view)
            : this(view, null)
        {
        }

        public BasePresenter(TView view, Control parent)
        {
            _view = view;
            if (parent != null)
            {
                ViewControl.Parent = parent;
            }
        }

        public TView View => _view;

        public Control ViewControl => _view.Control;
    }
}
