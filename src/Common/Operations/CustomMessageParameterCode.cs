/*
 * Parameter codes for message operations, numbered from 0 to 5.
 */
namespace Common.Operations
{
    public enum CustomMessageParameterCode
    {
		MessageId = 0,
        Recipients = 1,
        Data = 2,
        DeliveryDate = 3,
        Created = 4,
        AuthorId = 5
    }
}
