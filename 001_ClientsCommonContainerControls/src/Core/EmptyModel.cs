/*
 * Model with no data; SetValue accepts any argument and does nothing.
 */
namespace Clients.Common.ContainerControls.Core
{
    public class EmptyModel : BaseModel
    {
        public void SetValue(object arg)
        {
        }
    }
}
