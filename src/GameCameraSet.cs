/*
 * Sizes an orthographic camera for a 10.8 by 19.2 design area. It keeps the full height unless the
 * screen is too narrow, and in that case it enlarges the view to fit the design width.
 */
using UnityEngine;

public class GameCameraSet : MonoBehaviour
{
    float devHeight=19.2f;
    float devWidth=10.8f;
     
    void Start(){
        GetComponent<Camera>().orthographicSize =devHeight/2;
        float screenHeight=Screen.height;
        print("screenHeight= "+screenHeight.ToString());

        float cameraH=GetComponent<Camera>().orthographicSize;
        float ratio=(float)Screen.width*1f/Screen.height;
        float cameraWidth=cameraH*2*ratio;

        //实际camera的宽度<游戏设计的宽度
        if(cameraWidth<devWidth){
            // For a 9:20 screen the ratio is 0.45 and the width is 9.6 × 2 × 0.45 = 8.64, which is
            // below 10.8, so the size becomes 10.8 / 0.9 = 12.
            cameraH=devWidth/(2*ratio);
            GetComponent<Camera>().orthographicSize =cameraH;
        }
        print("cameraWidth: "+cameraWidth.ToString()+ "," +devWidth.ToString());
    }


    void Update(){
     
    }
}
