/*
 * Lets a control refresh its token connection display and set a default message.
 */
namespace Evvetia.Print.Client.Core.Wizard.Controls;

internal interface ITokenValidateControl
{
    void UpdateConnectToken();

    void SetDefaultTokenMessage(string defaultMsg);
}
