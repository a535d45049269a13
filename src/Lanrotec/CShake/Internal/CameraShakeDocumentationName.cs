/*
 * Attribute for classes and structs that stores one name string, set at construction and read
 * through name.
 */
using System;

namespace Lanrotec.CShake.Internal
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	sealed class CameraShakeDocumentationName : Attribute
	{
		string m_Name;

		public CameraShakeDocumentationName (string name)
		{
			m_Name = name;
		}

		public string name {
			get {
				return m_Name;
			}
		}
	}
	
}
