/*
 * Holds an address book demo's inspector-set row height and contact render cap, plus cached
 * contact records, pictures, column width and a scroll view.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo
	{
		#region Properties
		[SerializeField]
		private float m_eachRowHeight						= 150f;
		[SerializeField]
		private int m_maxContactsToRender					= 50;
		private float m_eachColumnWidth;
		private AddressBookContact[] m_contactsInfo;
		private Texture[] m_contactPictures;
		private GUIScrollView m_contactsScrollView;
		#endregion
	}
}
