/*
Net code 's Protocol
*/

public interface IProto
{
    ushort ProtoCode { get; }
}
