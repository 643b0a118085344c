/*
 * Callback type that receives the outcome of an open-file request.
 */
namespace belviVik.API.IO
{
	public delegate void OpenFileCallback(object sender, OpenFileEventArgs args);
}
