/*
 * Defines the input and collision events that fire an action, the actions they can run, and a
 * left, center or right anchor.
 */
using UnityEngine;

namespace BriveRel{
public enum ActionTrigger
{
	None					= 0				,
	/// <summary>
	/// Touch shares the value 0 with None, so the two can't be told apart once stored, and
	/// Enum.ToString may return either name.
	/// </summary>
	Touch					= None			,
	
	CollideEnter			= 1	,
	CollideStay		 		= 2	,
	CollideExit				= 3	,
	ObjectDispose			= 4	,
	/// <summary>
	/// LeaveCrossHairPoint is an alias of ObjectDispose, both 4.
	/// </summary>
	LeaveCrossHairPoint		= ObjectDispose	,

	TouchAll				= 5	,
	/// <summary>
	/// SHIT takes TAP's value 6; C# lets an enum member refer to one declared below it.
	/// </summary>
	SHIT					= TAP	,
	TAP						= 6	,
	DOUBLE_TAP				= 7	,
	DRAG					= 8	,
	FLICK					= 9	,
	SRIDE 					= 10,
	PRESS					= 11,
	RELESE					= 12,

	NGUI_PRESS				= 13
}

public enum ActionTriggerAction
{
	/// <summary>
	/// Values run from 1 to 60 without gaps; SubDeltaTime at 53 sits apart from AddDeltaTime at 6,
	/// so a new action appended after 60 leaves existing numbers unchanged.
	/// </summary>
	None							= 0,
	
	SetValue						= 1	,
	AddValue						= 2	,
	SubValue						= 3	,
	MulValue						= 4	,
	DevValue						= 5	,
	AddDeltaTime					= 6	,

	SetDateYear						= 7 ,
	SetDateMonth 					= 8 ,
	SetDateDay						= 9 ,
	SetDateHour						= 10,
	SetDateMinute					= 11,
	SetDateSecond					= 12,

	SetText							= 13,
	GameObjectDispose				= 14,
	Animation						= 15,
	Animator						= 16,
	
	SetRandValue					= 17,
	DataMapSave						= 18,
	DataMapLoad						= 19,
	SetParam						= 20,
	SetDataMap						= 21,
	
	PlayBGM							= 22,
	PlaySE							= 23,
	StopSound						= 24,
	
	SceneChange						= 25,
	SceneChangeWithFade				= 26,
	
	GameObjectCall					= 27,
	GameObjectChange				= 28,
	GameObjectChangesWithParents	= 29,
	
	SetPos							= 30,
	LoadPos							= 31,
	SetRot							= 32,
	LoadRot							= 33,
	SetObjectNumber					= 34,
    SendTailingObject				= 35,
	SetCollideObjectNumber			= 36,
	AdsorptionCollideObject			= 37,
	GPGS_SignIn						= 38,

	GPGS_SignOut					= 39,
	GPGS_CloudSave					= 40,
	GPGS_CloudLoad					= 41,
	FB_LogIn						= 42,
	FB_LogOut						= 43,
	FB_FriendData_Param				= 44,
	FB_FriendData_Fixed				= 45,
	FB_InviteApp_FriendData			= 46,
	FB_InviteApp_Fixed				= 47,
	FB_PostImage					= 48,
	FB_PostMessage					= 49,
	FB_ShowPostDialog				= 50,

	AppQuit							= 51,
	SetGaugeParam					= 52,
	
	SubDeltaTime					= 53,
	
	AttachMessage					= 54,
	AttachMessageDataMap			= 55,
	
	PlaySystemBGM					= 56,
	PlaySystemSE					= 57,
	StopSystemSound					= 58,

	SetLanguage						= 59,
	SendTouchInfoMS					= 60,
}

public enum ActionTriggerAnchor
{
	Center	= 0	,
	Left	= 1	,
	Right	= 2
}


} //他スクリプトから利用する場合に必要なnamespace
