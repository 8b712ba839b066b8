/*
 * An empty base class that the request services derive from.
 */
namespace App.Service
{
	public class ServiceBase
	{
	}
}
