using Sage.Data.File;
using System.Resources;
using System.Reflection;

namespace Sage.Presentation.FileTools
{
	/// <summary>
	/// PartialDataFileValidator's main purpose is to prevent a Data Set from
	/// trying to copy one of it's own part objects.
	/// </summary>
	public class PartialDataFileValidator : IValidator
	{
		#region Constructors

		public PartialDataFileValidator()
		{
		}

		#endregion

		#region IValidator members

		public bool Validate(IFileSystemNode node, ref string errorMessage)
		{
			// Cleared first so a passing node never carries an earlier message back to the caller.
			errorMessage = string.Empty;
			// Fails when the node's name belongs to a data directory. Only the name is checked,
			// not the full path.
			bool passed = !( DataFileNode.PartOfDataDir( node.Name ) );
			if ( !passed )
			{
				// Instantiate the ResourceManager class for Strings
				ResourceManager rm = new ResourceManager( "Sage.Presentation.FileTools.Strings", Assembly.GetExecutingAssembly() );
				// Retrieve the value of the string resource named "PARTIAL_DATA_FILE".
				errorMessage = rm.GetString( "PARTIAL_DATA_FILE" );
			}
			return passed;	// return false if we don't pass!
		}

		#endregion
	}
}
