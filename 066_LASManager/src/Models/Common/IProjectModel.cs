/*
 * Exposes a project's name and directory path as read-only properties.
 */
namespace LASManager.Models.Common
{
	public interface IProjectModel
	{
		string Name { get; }
		string Path { get; }
	}
}
