/*
 * Defines the binary payloads for social login, post reports, store purchases and vendor buys; per
 * the section headers, CM_ classes travel client to server and SM_ classes server to client. Each
 * class keeps its data in public fields and overrides WritePacketData and ReadPacketData, which
 * pass those fields one at a time through the shared Protocol into or out of a ByteBuffer. Nothing
 * on the wire names a field, so each Read method must consume values in exactly the order and type
 * its Write produced; editing one side alone shifts every later value. Classes without fields send
 * an empty body, so the packet type is the whole message.
 */
using Mech.SocialPlatforms.Facebook;
using Toolbox.Network.Buffer;
using Toolbox.Network;
using Toolbox.Network.Packets;
using Mech.Network;
using Mech.Model.MechParts;
using Mech.UI.Views.Misc;


//---------------------------Client to server packets-------------------------
namespace Mech.Network.Packets
{
	/// <summary>
	/// Payload is one string, the token, with nothing before or after it.
	/// </summary>
	public class CM_CONNECT_TO_FACEBOOK : Toolbox.Network.Packets.Packet
	{
		//----------DATA----------
		public string authenticationToken;

		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public CM_CONNECT_TO_FACEBOOK()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			this.authenticationToken = protocol.ReadString(buffer);
		}

		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteString(buffer, this.authenticationToken);
		}
		//[Generator-End-Interface]
	}
	
	
	/// <summary>
	/// Payload is the single post id string.
	/// </summary>
	public class CM_REPORT_CLICKED_FACEBOOK_POST : Toolbox.Network.Packets.Packet
	{
		//----------DATA----------
		public string postId;
		
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public CM_REPORT_CLICKED_FACEBOOK_POST()
		{
		}
			
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			this.postId = protocol.ReadString(buffer);
		}

		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteString(buffer, this.postId);
		}
		//[Generator-End-Interface]
	}
	
	/// <summary>
	/// Payload order is post type as a byte, then the post id string, then the ship oid as a long;
	/// ReadPacketData and WritePacketData both follow it.
	/// </summary>
	public class CM_REPORT_FACEBOOK_POST : Toolbox.Network.Packets.Packet
	{
		//----------DATA----------
		public FacebookPostType postType;
		
		public string postId;
		
		public long selectedShipOid;
		
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public CM_REPORT_FACEBOOK_POST()
		{
		}
					
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			// The enum is decoded through ReadEnum with its type, while WritePacketData emits it
			// with WriteByte, so both sides must agree on a one-byte width.
			this.postType = (FacebookPostType)protocol.ReadEnum(buffer, typeof(FacebookPostType));
			this.postId = protocol.ReadString(buffer);
			this.selectedShipOid = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			// Casting to byte keeps only the low eight bits, so any FacebookPostType value sent
			// must lie between 0 and 255.
			protocol.WriteByte(buffer, (byte)this.postType);
			protocol.WriteString(buffer, this.postId);
			protocol.WriteLong(buffer, this.selectedShipOid);
		}
		//[Generator-End-Interface]
	}
}


//---------------------------Server to client packets-------------------------
namespace Mech.Network.Packets
{
	/// <summary>
	/// All three fields are sent every time in the order success, errorMsg, facebookUserId,
	/// whatever the value of success.
	/// </summary>
	public class SM_FACEBOOK_CONNECTION_RESPONSE : Toolbox.Network.Packets.Packet
	{
		//----------DATA----------
		public bool success;
		
		public string errorMsg;
		
		public long facebookUserId;
		
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public SM_FACEBOOK_CONNECTION_RESPONSE()
		{
		}
				
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			this.success = protocol.ReadBool(buffer);
			// Read even when success is true, because WritePacketData writes the string
			// unconditionally.
			this.errorMsg = protocol.ReadString(buffer);
			this.facebookUserId = protocol.ReadLong(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteBool(buffer, this.success);
			protocol.WriteString(buffer, this.errorMsg);
			protocol.WriteLong(buffer, this.facebookUserId);
		}
		//[Generator-End-Interface]
	}
	
	
	/// <summary>
	/// Has no fields; the empty body means receipt of this packet type is itself the signal.
	/// </summary>
	public class SM_FACEBOOK_FRIEND_GAVE_FUEL : Toolbox.Network.Packets.Packet
	{
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public SM_FACEBOOK_FRIEND_GAVE_FUEL()
		{
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
		}
		//[Generator-End-Interface]
	}
}


//---------------------------Client to server packets-------------------------
namespace Mech.Network.Packets
{
	/// <summary>
	/// Two strings in a row, signedData then signature; since both have the same type, swapping
	/// them on one side would decode without error but carry the wrong values.
	/// </summary>
	public class CM_GOOGLE_IAB_VERIFY_TRANSACTION : Toolbox.Network.Packets.Packet
	{
		//----------DATA----------
		public string signedData;
		
		public string signature;
		
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public CM_GOOGLE_IAB_VERIFY_TRANSACTION()
		{
		}
					
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			this.signedData = protocol.ReadString(buffer);
			this.signature = protocol.ReadString(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteString(buffer, this.signedData);
			protocol.WriteString(buffer, this.signature);
		}
		//[Generator-End-Interface]
	}
}

//---------------------------Server to client packets-------------------------
namespace Mech.Network.Packets
{
	/// <summary>
	/// Payload is the product id string followed by one bool.
	/// </summary>
	public class SM_GOOGLE_IAB_TRANSACTION_RESPONSE : Toolbox.Network.Packets.Packet
	{
		//----------DATA----------
		public string productIdStr;
		
		public bool verificationSuccess;
		
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public SM_GOOGLE_IAB_TRANSACTION_RESPONSE()
		{
		}
					
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			this.productIdStr = protocol.ReadString(buffer);
			this.verificationSuccess = protocol.ReadBool(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteString(buffer, this.productIdStr);
			protocol.WriteBool(buffer, this.verificationSuccess);
		}
		//[Generator-End-Interface]
	}
}

//---------------------------Client to server packets-------------------------
namespace Mech.Network.Packets
{
	/// <summary>
	/// No fields, so the body is empty and only the packet type is sent.
	/// </summary>
	public class CM_KONGREGATE_PURCHASE : Toolbox.Network.Packets.Packet
	{
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public CM_KONGREGATE_PURCHASE()
		{
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
		}
		//[Generator-End-Interface]
	}
}

//---------------------------Server to client packets-------------------------
namespace Mech.Network.Packets
{
	/// <summary>
	/// Payload is one int.
	/// </summary>
	public class SM_SUCCESS_PURCHASE_RESPONSE : Toolbox.Network.Packets.Packet
	{
		//----------DATA----------
		public int diamondPurchaseCount;
		
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public SM_SUCCESS_PURCHASE_RESPONSE()
		{
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			this.diamondPurchaseCount = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteInt(buffer, this.diamondPurchaseCount);
		}
		//[Generator-End-Interface]
	}
}
//---------------------------Client to server packets-------------------------
namespace Mech.Network.Packets
{
	/// <summary>
	/// Payload is a long followed by two ints; itemId and countMultiply share a type, so an order
	/// mismatch between Read and Write would swap them silently.
	/// </summary>
	public class CM_VENDOR_BUY : Toolbox.Network.Packets.Packet
	{
		//----------DATA----------
		public long shipOid;
		
		public int itemId;
		
		public int countMultiply;
		
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public CM_VENDOR_BUY()
		{
		}
		
		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			this.shipOid = protocol.ReadLong(buffer);
			this.itemId = protocol.ReadInt(buffer);
			this.countMultiply = protocol.ReadInt(buffer);
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			protocol.WriteLong(buffer, this.shipOid);
			protocol.WriteInt(buffer, this.itemId);
			protocol.WriteInt(buffer, this.countMultiply);
		}
		//[Generator-End-Interface]
	}
}

//---------------------------Server to client packets-------------------------
namespace Mech.Network.Packets
{
	/// <summary>
	/// Payload is one enum value written as a single byte.
	/// </summary>
	public class SM_VENDOR_BUY_RESULT : Toolbox.Network.Packets.Packet
	{
		//----------DATA----------
		public VendorBuyResult result;
		
		//----------INTERFACE----------
		//[Generator-Start-Interface]
		public SM_VENDOR_BUY_RESULT()
		{
		}

		protected override void ReadPacketData(Protocol protocol, ByteBuffer buffer)
		{
			this.result = (VendorBuyResult)protocol.ReadEnum(buffer, typeof(VendorBuyResult));
		}
		
		protected override void WritePacketData(Protocol protocol, ByteBuffer buffer)
		{
			// The byte cast keeps only the low eight bits, so VendorBuyResult values must stay
			// within 0 to 255.
			protocol.WriteByte(buffer, (byte)this.result);
		}
		//[Generator-End-Interface]
	}
}
