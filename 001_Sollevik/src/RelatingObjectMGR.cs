/*
 * Keeps a screen-space object pinned next to a target object, so the pair stays together while the
 * target moves. RelatingObjectMGR is a singleton holding a list of RelatingInfo entries. add
 * builds an entry whose set call captures both objects' projection cameras and places the relating
 * object once. execute then re-runs that placement for every stored entry. Placement measures the
 * target in the relating camera's units, applies anchor-based shifts, converts the result to a
 * pixel delta from the target's screen point, and writes the relating object's world position.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BriveRel;

/// <summary>
/// One pairing of a target with a relating object: the two cameras, the relating screen extent used
/// to turn offsets into viewport fractions, the base offset and the anchor bits.
/// </summary>
public class RelatingInfo {
    public MessageSystem caller = null;
    public GameObject targetObj;
    Camera targetCamera = null;

    GameObject relatingObj;
	Camera relatingCamera = null;
    /// <summary>
    /// For an NGUI relating camera this holds manualHeight times aspect by manualHeight, for
    /// example 640 and aspect 1.5 give 960 by 640; for other cameras it holds orthographicSize on
    /// both axes.
    /// </summary>
    Vector2 relatingScreenSize;
    Vector3 relatingObjVec = Vector3.zero;

    bool fSolidModel;

    /// <summary>
    /// Bit flags tested against alignmentType, plus two 4-bit multipliers read from bits 8 to 11
    /// (horizontal) and bits 16 to 19 (vertical).
    /// </summary>
    int anchor = -1;

    
    public RelatingInfo() {
    }

    /// <summary>
    /// Returns false when either object is null, when either has no projection camera, or when an
    /// NGUI relating camera has no UIRoot; the entry is not positioned in those cases, although
    /// fields assigned before the failing check stay set.
    /// </summary>
    public bool set( MessageSystem callerMsys , GameObject target , GameObject relating , Vector3 vec , int anchor ) {
        if( target == null || relating == null ) {
            return false;
        }

        caller = callerMsys;
        targetObj = target;
        targetCamera = MainSystemCore.Instance.getObjectProjectionCamera( targetObj );
        if( targetCamera == null ) {
            return false;
        }

        // Cached once here; exectute keys its sizing branch on this flag and does not re-query it.
        fSolidModel = GameObjectMGR.Instance.hasSolidModelObject( targetObj );

        relatingObj = relating;
        relatingObjVec = vec;
        relatingCamera = MainSystemCore.Instance.getObjectProjectionCamera( relatingObj );
        if( relatingCamera == null ) {
            return false;
        }

        this.anchor = anchor;

        if( MainSystemCore.Instance.isNGUICamera( relatingCamera ) ) {
            UIRoot root = MainSystemCore.Instance.getUIRoot( relatingObj ) as UIRoot;
            if( root != null ) {
                float scale = SafeScreen.aspect;
                relatingScreenSize.Set( root.manualHeight * scale , (float)root.manualHeight );
            } else {
                return false;
            }
        } else {
            relatingScreenSize.Set( relatingCamera.orthographicSize , relatingCamera.orthographicSize );
        }

        // Resets the relating object's local position before the first placement, so the world
        // position computed in exectute starts from a known base.
        relatingObj.transform.localPosition = Vector3.zero;

        exectute();

        return true;
    }
    /// <summary>
    /// Depth-first search that returns the first SkinnedMeshRenderer on the object itself, or else
    /// on its children in index order; returns null if none is found.
    /// </summary>
    SkinnedMeshRenderer getSkinnedMeshRenderer( GameObject obj ) {
        if( obj == null ) {
            return null;
        }
        SkinnedMeshRenderer mesh = obj.GetComponent<SkinnedMeshRenderer>();
        if( mesh != null ) {
            return mesh;
        }
        for( int i = 0 ; i < obj.transform.childCount ; i++ ) {
            mesh = getSkinnedMeshRenderer( obj.transform.GetChild( i ).gameObject );
            if( mesh != null ) {
                return mesh;
            }
        }
        return null;
    }
    /// <summary>
    /// Computes the target's size (tagDim) and centre offset (tagOffset) in the relating camera's
    /// units, using the branch for whichever camera projects the target. If the target camera
    /// matches none of the three branches, both stay zero, and only the base offset and the
    /// relating object's own size move the result.
    /// </summary>
    public void exectute() {
        Vector3 vec = Vector3.zero;
        Vector2 tagDim = Vector2.zero;
        Vector3 tagOffset = Vector3.zero;
        bool fUseNGUICamera = false;

        if( MainSystemCore.Instance.isNGUICamera( relatingCamera ) ) {
            fUseNGUICamera = true;
        }

        if( MainSystemCore.Instance.isNGUICamera( targetCamera ) ) {
            // Solid models are measured from their BoxCollider, or else from the first skinned
            // mesh's bounds reduced to 60 percent; these are then rescaled when the relating
            // camera is not NGUI.
            if( fSolidModel ) {
                tagDim.x = 0;
                tagDim.y = 0;

                BoxCollider obj = targetObj.GetComponent<BoxCollider>();
                if( obj != null ) {
                    tagDim.x = obj.size.x * targetObj.transform.localScale.x;
                    tagDim.y = obj.size.y * targetObj.transform.localScale.y;
                    tagOffset.x = obj.center.x * targetObj.transform.localScale.x;
                    tagOffset.y = obj.center.y * targetObj.transform.localScale.y;

                } else {
                    SkinnedMeshRenderer mesh = getSkinnedMeshRenderer( targetObj );
                    if( mesh != null ) {
                        tagDim.x = mesh.bounds.size.x * targetObj.transform.localScale.x;
                        tagDim.y = mesh.bounds.size.y * targetObj.transform.localScale.y;
                        tagOffset.x = mesh.gameObject.transform.localPosition.x * targetObj.transform.localScale.x;
                        tagOffset.y = mesh.gameObject.transform.localPosition.y * targetObj.transform.localScale.y;
                    }
                    tagDim *= 0.6f;
                }

                if( !fUseNGUICamera ) {
                    tagDim *= 0.01f;
                    tagOffset *= 0.0193f;
                }

            } else {
                // Non-solid targets use getDimensions and fall back to the BoxCollider size when
                // either axis is zero, before the local scale is applied.
                tagDim = OtherObjectActionCore.getDimensions( targetObj );
                if( tagDim.x == 0 || tagDim.y == 0 ) {
                    BoxCollider obj = targetObj.GetComponent<BoxCollider>();
                    if( obj != null ) {
                        tagDim.x = obj.size.x;
                        tagDim.y = obj.size.y;
                    }
                }

                tagDim.x *= targetObj.transform.localScale.x;
                tagDim.y *= targetObj.transform.localScale.y;

                if( !fUseNGUICamera ) {
                    if( MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>() != null ) {

                        float scale = SafeScreen.aspect;
                        Vector2 rootSize = new Vector2( MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>().manualHeight * scale ,
                                                        (float)MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>().manualHeight );

                        // Converts NGUI root units into orthographic units. For example, a root
                        // width of 960, orthographicSize 5 and a tag width of 192 give 192 / (960
                        // / 5) = 1.
                        tagDim.x /= rootSize.x / relatingCamera.orthographicSize;
                        tagDim.y /= rootSize.y / relatingCamera.orthographicSize;
                    }
                }
            }
        } else if( UICameraMGR.Instance.getObject().GetComponent<Camera>().Equals( targetCamera ) ) {
            if( fSolidModel ) {
                tagDim.x = 0;
                tagDim.y = 0;
                BoxCollider obj = targetObj.GetComponent<BoxCollider>();
                if( obj != null ) {
                    tagDim.x = obj.size.x * targetObj.transform.localScale.x;
                    tagDim.y = obj.size.y * targetObj.transform.localScale.y;
                    tagOffset.x = obj.center.x * targetObj.transform.localScale.x;
                    tagOffset.y = obj.center.y * targetObj.transform.localScale.y;
                } else {
                    SkinnedMeshRenderer mesh = getSkinnedMeshRenderer( targetObj );
                    if( mesh != null ) {
                        tagDim.x = mesh.bounds.size.x;
                        tagDim.y = mesh.bounds.size.y;
                        tagOffset.x = mesh.gameObject.transform.localPosition.x;
                        tagOffset.y = mesh.gameObject.transform.localPosition.y;
                    }
                    // The skinned-mesh fallback stretches the width by 1.5 and the height by 2.4
                    // and doubles the offset; the constants that follow scale the result
                    // differently for NGUI and non-NGUI relating cameras.
                    tagDim.x *= 1.5f;
                    tagDim.y *= 2.4f;
                    tagOffset *= 2.0f;
                }
                if( fUseNGUICamera ) {
                    tagDim *= 35f;
                    tagOffset *= 35f;
                } else {
                    tagDim.x *= 0.35f;    //- 2ch@仕様
                    tagDim.y *= 0.55f;    //- 2ch@仕様
                    tagOffset *= 0.45f;
                }
            } else {

                tagDim = OtherObjectActionCore.getDimensions( targetObj );
                if( tagDim.x == 0 || tagDim.y == 0 ) {
                    BoxCollider obj = targetObj.GetComponent<BoxCollider>();
                    if( obj != null ) {
                        tagDim.x = obj.size.x;
                        tagDim.y = obj.size.y;
                    }
                }
                if( fUseNGUICamera ) {
                    tagDim *= 37;
                } else {
                    tagDim /= 2.0f;
                    tagDim.x *= 0.55f;
                }
                tagDim.x *= targetObj.transform.localScale.x;
                tagDim.y *= targetObj.transform.localScale.y;
            }
        } else if( MainCameraMGR.Instance.getObject().GetComponent<Camera>().Equals( targetCamera ) ) {
            tagDim.x = 0;
            tagDim.y = 0;

            BoxCollider obj = targetObj.GetComponent<BoxCollider>();
            if( obj != null ) {
                vec = targetCamera.gameObject.transform.position - targetObj.transform.position;
                // The size factor shrinks as the target moves away from the camera along z. For
                // example, a z distance of 10 gives 21 / 10 * 60 = 126, and a distance of 21 gives
                // 60.
                float size = ( 21.0f / Mathf.Abs( vec.z ) ) * 60.0f;
                tagDim.x = obj.size.x * size * targetObj.transform.localScale.x / 2;
                tagDim.y = obj.size.y * size * targetObj.transform.localScale.y / 2;
                tagOffset.x = obj.center.x * size * targetObj.transform.localScale.x * 0.5f;    // やや小さめに配置
                tagOffset.y = obj.center.y * size * targetObj.transform.localScale.y * 0.5f;    // やや小さめに配置
            } else {
                SkinnedMeshRenderer mesh = getSkinnedMeshRenderer( targetObj );
                if( mesh != null ) {
                    vec = targetCamera.gameObject.transform.position - targetObj.transform.position;
                    float size = ( 21.0f / Mathf.Abs( vec.z ) ) * 60.0f;
                    tagDim.x = mesh.bounds.size.x * size;
                    tagDim.y = mesh.bounds.size.y * size;
                    tagOffset.x = mesh.gameObject.transform.localPosition.x * targetObj.transform.localScale.x * size * 0.4f;
                    tagOffset.y = mesh.gameObject.transform.localPosition.y * targetObj.transform.localScale.y * size * 0.4f;
                }
                tagDim.x *= 0.6f;
                tagDim.y *= 0.6f;
            }

            if( !fUseNGUICamera ) {
                // Divides by screen width per orthographic unit, turning the pixel-like measure
                // into the relating camera's orthographic units.
                tagDim /= SafeScreen.width / ( relatingCamera.orthographicSize * 1.0f );
                tagDim.y *= 1.4f;
                tagOffset /= ( SafeScreen.width / ( relatingCamera.orthographicSize * 1.15f ) );
            } else {
                tagDim.y *= 0.9f;
            }
        }

        // アンカー設定考慮
        Vector3 tagScreenPoint = targetCamera.WorldToScreenPoint( targetObj.transform.position );

        vec = relatingObjVec;
        // Shifts by half the target size times the 4-bit multiplier. For example, with the left
        // flag set, a multiplier of 2 and tagDim.x of 100, vec.x drops by 100. A multiplier of 0
        // leaves vec unchanged.
        if( ( anchor & (int)alignmentType.left ) != 0 ) {
            vec.x -= ( tagDim.x / 2 ) * ( ( anchor >> 8 ) & 0x0f );
        } else if( ( anchor & (int)alignmentType.right ) != 0 ) {
            vec.x += ( tagDim.x / 2 ) * ( ( anchor >> 8 )& 0x0f );
        }

        if( ( anchor & (int)alignmentType.up ) != 0 ) {
            vec.y += ( tagDim.y / 2 ) * ( ( anchor >> 16 ) & 0x0f );
        } else if( ( anchor & (int)alignmentType.down ) != 0 ) {
            vec.y -= ( tagDim.y / 2 ) * ( ( anchor >> 16 ) & 0x0f);
        }

        // tagDim is reused for the relating object's own size, so the next block moves it by half
        // its own width or height, placing its edge rather than its centre against the target.
        if( fUseNGUICamera ) {
            tagDim = OtherObjectActionCore.getDimensions( relatingObj );
        } else {
            tagDim = OtherObjectActionCore.getDimensions( relatingObj );
            tagDim.x *= relatingObj.transform.localScale.x * 0.28f;  // 暫定@2chオプション
            tagDim.y *= relatingObj.transform.localScale.y * 0.5f;  // 暫定@2chオプション
        }

        if( ( anchor & (int)alignmentType.left ) != 0 ) {
            vec.x -= tagDim.x / 2;
        } else if( ( anchor & (int)alignmentType.right ) != 0 ) {
            vec.x += tagDim.x / 2;
        }

        if( ( anchor & (int)alignmentType.up ) != 0 ) {
            vec.y += tagDim.y / 2;
        } else if( ( anchor & (int)alignmentType.down ) != 0 ) {
            vec.y -= tagDim.y / 2;
        }

        // Subtracting the viewport origin turns the converted point into a pixel delta. Offsets
        // are divided by relatingScreenSize, so a vec.x equal to the screen extent moves one full
        // screen width.
        Vector3 relatingScreenPoint = relatingCamera.ViewportToScreenPoint( new Vector3( ( vec.x + tagOffset.x ) / relatingScreenSize.x , ( vec.y + tagOffset.y ) / relatingScreenSize.y , 0 ) )
                                        - relatingCamera.ViewportToScreenPoint( Vector3.zero );

        // The z of tagScreenPoint (the depth from the target camera) goes along with the pixel
        // sum, but the z of the result is overwritten below.
        vec = relatingCamera.ScreenToWorldPoint( tagScreenPoint + relatingScreenPoint );

        if( fUseNGUICamera ) {
            vec.z = 0;
        } else {
            vec.z = 3.0f;
        }

        relatingObj.transform.position = vec;


        // For NGUI, local z depends on OtherObjectAction: 0 for a mask target that is not
        // cancelled, -2210 for a cancelled one or when the component is missing; it is left
        // unchanged when the component exists but is not a mask target.
        if( fUseNGUICamera ) {
            Vector3 tmpVec = relatingObj.transform.localPosition;

            OtherObjectAction otObj = relatingObj.GetComponent<OtherObjectAction>();
            if( otObj != null ) {
                if( otObj.fNGUIMaskTarget ) {
                    if( !otObj.fNGUIMaskCancel ) {
                        tmpVec.z = 0;
                    } else {
                        tmpVec.z = -2210;
                    }
                }
            } else {
                tmpVec.z = -2210;
            }
            relatingObj.transform.localPosition = tmpVec;
        }

    }
}

// あるオブジェクトが別のオブジェクトにくっつくその距離を保ちながら移動するオブジェクトの管理
public class RelatingObjectMGR 
{
    /// <summary>
    /// Entries in insertion order; execute repositions them in this order.
    /// </summary>
    List<RelatingInfo> objList = new List<RelatingInfo>();


    #region Singleton
    private static RelatingObjectMGR instance = new RelatingObjectMGR();
    public static RelatingObjectMGR Instance 
    {
        get { return instance; }
    }
    #endregion


    public RelatingObjectMGR() {
    }

    /// <summary>
    /// Exposes the live list itself, so changes made through it affect the manager directly.
    /// </summary>
    public List<RelatingInfo> getObjectList {
        get { return objList; }
    }

    /// <summary>
    /// The entry is stored only if set succeeds; set has already placed the relating object once by
    /// then.
    /// </summary>
    public void add( MessageSystem callerMsys , GameObject target , GameObject relating , Vector3 vec , int anchor = 0 ) {
        RelatingInfo info = new RelatingInfo();

        if( !info.set( callerMsys , target , relating , vec , anchor ) ) {
            return;
        }

        objList.Add( info );
    }
    /// <summary>
    /// Returns the index of the first entry whose target equals obj, or -1 when obj is null or not
    /// found.
    /// </summary>
    public int hasObject( GameObject obj ) {
        if( obj == null ) {
            return -1;
        }

        for( int i = 0 ; i < objList.Count ; i++ ) {
            if( objList[i].targetObj.Equals( obj ) ) {
                return i;
            }
        }

        return -1;
    }
    /// <summary>
    /// Removes only the first matching entry; any later entries for the same target remain in the
    /// list.
    /// </summary>
    public void remove( GameObject target ) {

        int index = hasObject( target );
        if( index == -1 ) {
            return;
        }

        objList.RemoveAt( index );
    }

    /// <summary>
    /// With no argument, clears everything. Otherwise it rescans from the start after each removal,
    /// deleting every entry whose caller equals msys; entries with a null caller are kept. The loop
    /// stops when a full pass removes nothing.
    /// </summary>
    public void removeAll( MessageSystem msys = null ) {
        if( msys == null ) {
            objList.Clear();
        } else {
            while( objList.Count > 0 ) {
                bool fDelete = false;
                for( int i = 0 ; i < objList.Count ; i++ ) {
                    if( objList[i].caller == null ) {
                        continue;
                    }
                    if( !msys.Equals( objList[i].caller ) ) {
                        continue;
                    }

                    objList.RemoveAt( i );
                    fDelete = true;
                    break;
                }

                if( !fDelete ) {
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Recomputes every stored pairing through exectute, so calling it after targets move keeps the
    /// relating objects attached.
    /// </summary>
    public void execute() {
        for( int i = 0 ; i < objList.Count ; i++ ) {
            objList[i].exectute();
        }
    }
    public void clear() {
        objList.Clear();
    }
}
