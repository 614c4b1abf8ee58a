/*
 * Observer variant that also receives control-device event strings from the layer.
 */
namespace Interactive
{

    public interface IAudioObserver : IObserver
    {
        void UpdateObserverAudioControlDevice(string controlDeviceEvent);
        
    }
}
