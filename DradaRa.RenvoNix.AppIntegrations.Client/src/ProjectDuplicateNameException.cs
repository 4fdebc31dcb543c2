/*
 * Sealed exception that carries no message or data, only its type.
 */
using System;

namespace DradaRa.RenvoNix.AppIntegrations.Client
{
	public sealed class ProjectDuplicateNameException : Exception
	{
		public ProjectDuplicateNameException()
		{
			
		}
	}
}
