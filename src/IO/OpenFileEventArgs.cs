/*
 * Carries an open-file result. The status is fixed at construction, and the file list can only be
 * assigned when the status is Succeeded; any other status makes the setter throw.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace belviVik.API.IO {
	public class OpenFileEventArgs : EventArgs {
	    private List<FileInfo> _files;

	    public FileIOStatusCodes StatusCode { get; private set; }

	    public OpenFileEventArgs(FileIOStatusCodes status) {
			this.StatusCode = status;
		}

		public List<FileInfo> Files {
			get { return _files; }
			set {
				if (this.StatusCode != FileIOStatusCodes.Succeeded) throw new Exception("Files cannot be added."); 
				_files = value;
			}
		}
	}
}
