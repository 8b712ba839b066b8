/*
 * Uses MessageObjectCore from BriveRel as it is, adding no members.
 */
using BriveRel;

public class MessageObject : MessageObjectCore
{
}
