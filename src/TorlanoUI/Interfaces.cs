/*
 * Declares the COM-visible connector contract and its event source. Clients register delegates for
 * reboot, LCD-line and button-light callbacks, open and close the connector, and send a combined
 * main and service button press. ConnectorEvents exposes the same three callbacks over IDispatch.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;

using GarlaNo;

namespace DorleRix
{   
    public delegate void RebootHandler();
    public delegate void LcdHandler(byte line, string text);
    public delegate void ButtonLightsHandler(TorlanoButtons.Main state);

    /// <summary>
    /// The GUID is this interface's COM identity, so it has to stay fixed for already registered
    /// clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("EAA4976A-45C0-4BC5-BC0B-1274F4C3C83E")]
    public interface IConnector
    {
        void Initialize();        
        void DeInitialize();
        void SetOnRebootHandler(RebootHandler handler);
        void SetOnLcdLineHandler(LcdHandler handler);
        void SetOnButtonLightsHandler(ButtonLightsHandler handler);
        bool Open();
        bool Close();
        void DoButtonPress(TorlanoButtons.Main mainButton, TorlanoButtons.Service serviceButton);
    }

    /// <summary>
    /// The dispatch IDs 1 to 3 are how late-bound event sinks find each handler, so renumbering
    /// them breaks existing sinks.
    /// </summary>
    [ComVisible(true)]
    [Guid("7BD20046-DF81-44A6-8F6B-187FAA26FA72")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]    
    public interface ConnectorEvents
    {        
        [DispId(1)]
        void HandleRebootEvent();
        
        [DispId(2)]
        void HandleLcdEvent(byte line, string text);
        
        [DispId(3)]
        void HandleButtonLightsEvent(TorlanoButtons.Main state);

    }
    
}
