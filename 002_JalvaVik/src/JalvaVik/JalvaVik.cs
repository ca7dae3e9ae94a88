using System;
using System.Collections.Generic;
using Microsoft.VisualC;
using System.Xml.Serialization;
using LanmeRia;

namespace JalvaVik
{
	#region Utility Classes
	///**
	//* @class DataOperationWrapper
	//* @if English
	// * @brief Describes operation tag.
	//   @endif
	//   @if Korean
	// * @brief 작업 태그를 표현합니다.
	//   @endif*/
	class DataOperationWrapper
	{
		/// <summary>
		/// Whatever object the caller attaches to the task; this class only stores and returns it
		/// and never inspects it.
		/// </summary>
		private object m_tag;
		/// <summary>
		/// The task's index as given by the caller; no range is checked, so negative or duplicate
		/// values are kept as they are.
		/// </summary>
		private int m_index;

		/// <summary>
		/// Both values are stored exactly as passed; a null tag is accepted.
		/// </summary>
		public DataOperationWrapper(object tag, int index)
		{
			m_tag = tag;
			m_index = index;
		}

		/// <summary>
		/// The parameterless form leaves the tag null and the index zero until the properties are
		/// set.
		/// </summary>
		public DataOperationWrapper()
		{
		}

		///**
		//* @fn object Tag
		//* @if English
		// * @brief Object related to the task
		//   @endif
		//   @if Korean
		// * @brief 작업이 가지는 개체
		//   @endif*/
		public object Tag
		{
			// Returns the reference itself, so changes made through it are seen by every holder of
			// that object.
			get { return m_tag; }
			set { m_tag = value; }
		}

		///**
		//* @fn int Index
		//* @if English
		// * @brief Task's index
		//   @endif
		//   @if Korean
		// * @brief 작업의 인덱스
		//   @endif*/
		public int Index
		{
			// Zero may mean either an explicit index of zero or one that was never set.
			get { return m_index; }
			set { m_index = value; }
		}
	}
	#endregion
	///**
	//* @brief Describes information about the Access Database.
	//*/
	public class AccessDatabaseInfo
	{
		///**
		//* @if English
		// * @brief Indicates whether database is Config or Model database.
		//   @endif
		//   @if Korean
		// * @brief 데이터베이스가 Config인지 Model인지 나타냅니다.
		//   @endif
		//    */
		public DatabaseContentType databaseContent;

		///**
		//* @if English
		// * @brief Database path and name, (Access) file path in the local file system. File must be *.MDB file.
		//   @endif
		//   @if Korean
		// * @brief 데이터베이스 경로 및 이름 
		//   @endif
		//    */
		public string databaseName;
	}

	///**
	//* @brief Describes information about the SQL Database.
	//*/
	public class SqlConnectDbInfo
	{
		///**
		//* @if English
		// * @brief SQL server computer name.
		//   @endif
		//   @if Korean
		// * @brief SQL 서버 컴퓨터 이름 
		//   @endif
		//    */
		public string serverName;

		///**
		//* @if English
		// * @brief Database name on SQL server.
		//   @endif
		//   @if Korean
		// * @brief SQL 서버에서의 저장되어 있는 데이터베이스 이름 
		//   @endif
		//    */
		public string databaseName;

		///**
		//* @if English
		// * @brief Used by NT integrated security if true. Otherwise user name and password are used.
		//   @endif
		//   @if Korean
		// * @brief true이면 NT 사용자 인증을 이용합니다. 그렇지 않은 경우 user name과 password가 사용됩니다.
		//   @endif
		//    */
		public bool useIntegratedSecurity;

		///**
		//* @if English
		// * @brief SQL Server User ID.
		//   @endif
		//   @if Korean
		// * @brief SQL 서버에 등록된 사용자 계정 
		//   @endif
		//    */
		public string userName;

		///**
		//* @if English
		// * @brief SQL Server User password.
		//   @endif
		//   @if Korean
		// * @brief 사용자 계정의 패스워드
		//   @endif
		//    */
		public string userPassword;
	}

	///**
	//* @brief Describes browser category.
	//   @endif
	//   @if Korean
	// * @brief 브라우저 카테고리를 나타냅니다.
	//   @endif
	//*/
	public class UnbBrowserCategories
	{
		///**
		//* @var static string OPC_DA
		//* @if English
		// * @brief OPC DA browser id.
		//   @endif
		//   @if Korean
		// * @brief Da 브라우저의 id
		//   @endif
		//*/
		public static string OPC_DA = "OPCDA";

		///**
		//* @var static string OPC_AE
		//* @if English
		// * @brief OPC AE browser id.
		//   @endif
		//   @if Korean
		// * @brief Ae 브라우저의 id
		//   @endif
		//*/
		public static string OPC_AE = "OPCAE";

		///**
		//* @var static string OPC_HDA
		//* @if English
		// * @brief OPC HDA browser id.
		//   @endif
		//   @if Korean
		// * @brief Hda 브라우저의 id
		//   @endif
		//*/
		public static string OPC_HDA = "OPCHDA";

		///**
		//* @var static string GAS
		//* @if English
		// * @brief GAS browser id.
		//   @endif
		//   @if Korean
		// * @brief Gas 브라우저의 id
		//   @endif
		//*/
		public static string GAS = "GAS";

		///**
		//* @var static string LAS
		//* @if English
		// * @brief LAS browser id.
		//   @endif
		//   @if Korean
		// * @brief Las 브라우저의 id
		//   @endif
		//*/
		public static string LAS = "LAS";

		///**
		//* @var static string TRG
		//* @if English
		// * @brief TRG browser id.
		//   @endif
		//   @if Korean
		// * @brief Trg 브라우저의 id
		//   @endif
		//*/
		public static string TRG = "TRG";

		///**
		//* @var static string BACNET
		//* @if English
		// * @brief BACnet browser id.
		//   @endif
		//   @if Korean
		// * @brief Bacnet 브라우저의 id
		//   @endif
		//*/
		public static string BACNET = "BACNET";

        ///**
		//* @var static string TWX_NATIVE
		//* @if English
		// * @brief TwinCAT Native browser id.
		//   @endif
		//   @if Korean
		// * @brief Twincat Native 브라우저의 id
		//   @endif
		//*/
        public static string TWX_NATIVE = "TWX_NATIVE";

        ///**
		//* @var static string DWX_REGS
		//* @if English
		// * @brief Wago Registers browser id.
		//   @endif
		//   @if Korean
		// * @brief Wago Registers 브라우저의 id
		//   @endif
		//*/
        public static string DWX_REGS ="DWX_Regs";

        ///**
		//* @var static string NWX_NODES
		//* @if English
		// * @brief Wemp nodes browser id.
		//   @endif
		//   @if Korean
		// * @brief Wemp nodes 브라우저의 id
		//   @endif
		//*/
        public static string NWX_NODES="NWX_NODES";
      
        ///**
		//* @var static string SNMP
		//* @if English
		// * @brief SNMP registers browser id.
		//   @endif
		//   @if Korean
		// * @brief SNMP Registers 브라우저의 id
		//   @endif
		//*/
        public static string SNMP = "SNMP";
    }

    ///**
    //* @brief Describes item tag.
    //   @endif
    //   @if Korean
    // * @brief 테그 아이템을 표현합니다.
    //   @endif
    //*/
    public class UnbItemData
    {
        ///**
        //* @if English
        // * @brief The browser id generating the item.
        //   @endif
        //   @if Korean
        // * @brief 아이템을 생성한 브라우저 id.
        //   @endif
        //*/
        public string browserId;

        ///**
        //* @if English
        // * @brief Item name.
        //   @endif
        //   @if Korean
        // * @brief 아이템의 이름.
        //   @endif
        //*/
        public string name;

        ///**
        //* @if English
        // * @brief Full item id.
        //   @endif
        //   @if Korean
        // * @brief 아이템의 전체 Id.
        //   @endif
        //*/
        public string fullItemId;

        ///**
        //* @if English
        // * @brief Collection of item attributes.
        //   @endif
        //   @if Korean
        // * @brief 아이템의 속성 컬렉션.
        //   @endif
        //*/
        public List<Object> attributes;
    }
}
