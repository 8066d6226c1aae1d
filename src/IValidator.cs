using Sage.Data.File;

namespace Sage.Presentation.FileTools
{
	/// <summary>
	/// Decides whether an action may be taken on a node.
	/// </summary>
	public interface IValidator
	{
		/// <summary>
		/// Returns false, with the reason in errorMessage, when the action may not be taken.
		/// </summary>
		bool Validate(IFileSystemNode node, ref string errorMessage);
	}
}
