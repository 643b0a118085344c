/*
 * Result codes for a file operation: success, user cancellation or an exception.
 */
namespace belviVik.API.IO
{
    public enum FileIOStatusCodes {
		Succeeded = 1,
		UserCancelled = 2,
		ExceptionOccurred = 3
	}
}
