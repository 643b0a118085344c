/*
 * Contract for a hosted application: it names itself, returns its main content on start, ends,
 * exposes resources and handles new-instance requests.
 */
using System.Windows;
using System.Windows.Controls;

namespace belviVik.API {
	public interface ImoApplication
	{
		string ApplicationName { get; }
		UserControl ApplicationStart(MoRuntimeAPI runtimeAPI, System.Guid mainWindowHandle);
	    void ApplicationEnd();
	    ResourceDictionary Resources { get;  }
		void NewInstanceRequested(MoNewInstanceRequestEventArgs args);
	}
}
