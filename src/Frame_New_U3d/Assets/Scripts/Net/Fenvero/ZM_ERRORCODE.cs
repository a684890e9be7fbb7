/// <summary>
/// Error codes in bit-shifted ranges: SOCKET is 4096, PACKET is 8192, PACKET_TOO_LARGE is the next
/// value after it (8193), and UNKNOWN is 65536.
/// </summary>
public enum ZM_ERRORCODE
{
	OK	= 0	,
	PARAM	= 1	,
	SOCKET		=(1 << 12),	
	PACKET		=(2 << 12),	
	PACKET_TOO_LARGE,		
	UNKNOWN = (1 << 16),
}
