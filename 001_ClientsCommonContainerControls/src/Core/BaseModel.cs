/*
 * Empty base class that bounds the model type parameters of presenters and views.
 */
namespace Clients.Common.ContainerControls.Core
{
    public class BaseModel
    {

    }
}
