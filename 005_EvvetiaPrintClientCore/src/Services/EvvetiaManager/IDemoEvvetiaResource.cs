/*
 * Returns resource bytes by name, and audio bytes for a subject code that defaults to 1.
 */
namespace Evvetia.Print.Client.Core.Services.EvvetiaManager;

public interface IDemoEvvetiaResource
{
    byte[] Get(string resourceName);

    byte[] GetAudioFile(int subjectCode = 1);
}
