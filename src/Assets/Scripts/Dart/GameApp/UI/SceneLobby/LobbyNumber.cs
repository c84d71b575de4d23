/*
 * Draws the string in mSourceNumber as a row of sprite images under the mParent button. Whenever
 * the reactive property emits, including its current value at subscription, the previous "numbers"
 * container is destroyed and a new one is built. The new container holds one Image per character,
 * each loaded from Resources as "Texture/ImageNumber/bfont" plus that character. Images are
 * right-aligned, so the last character sits at mBaseX and earlier characters move left.
 */
using System;
using UniRx;

public class LobbyNumber : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Button mParent;

    private UnityEngine.GameObject mNumberObject;
    public StringReactiveProperty mSourceNumber = new StringReactiveProperty(string.Empty);
    
    [UnityEngine.SerializeField]
    private float mBaseX = 36f;

    // Use this for initialization
    void Start()
    {
        mSourceNumber.Subscribe(_ =>
        {
            if (mNumberObject != null)
            {
                // DestroyImmediate removes the old digits within this same callback, before the
                // new container is created.
                DestroyImmediate(mNumberObject);
                mNumberObject = null;
            }

            // For an empty string the loop adds nothing, so only an empty container remains.
            mNumberObject = new UnityEngine.GameObject("numbers");


            UnityEngine.Transform root = mParent.transform.root;

            //이미지 오브젝트의 부모를 세팅합니다.
            mNumberObject.transform.SetParent(mParent.transform);
            mNumberObject.transform.localPosition = UnityEngine.Vector3.zero;

            //sourceNumber의 숫자 이미지를 구합니다.
            for (int i = 0; i < mSourceNumber.Value.Length; i++)
            {
                //image 키값을 정의(bfont~)
                string imgKey = "bfont" + mSourceNumber.Value[i];


                //이미지 컴포넌트 추가.
                UnityEngine.GameObject imgObj = new UnityEngine.GameObject();
                UnityEngine.UI.Image img = imgObj.AddComponent<UnityEngine.UI.Image>();


                //수치 이미지의 부모를 numbers로 세팅해줍니다.
                img.transform.SetParent(mNumberObject.transform);

                img.name = imgKey;
                // Each character is used as-is in the key, so any non-digit character needs a
                // matching sprite as well.
                img.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("Texture/ImageNumber/" + imgKey);

                //스케일 세팅
                img.transform.localScale = UnityEngine.Vector3.one;
                img.SetNativeSize();


                // After SetNativeSize, x and y are set to the root's scale times 0.3; for example,
                // a root scale of 1 gives 0.3, while z follows the root scale unchanged.
                float sclX = root.transform.localScale.x * img.transform.localScale.x*0.3f;
                float sclY = root.transform.localScale.y * img.transform.localScale.y*0.3f;
                float sclZ = root.transform.localScale.z * img.transform.localScale.z;


                img.transform.localScale = new UnityEngine.Vector3(sclX, sclY, sclZ);


                //이미지의 width 길이 값을 측정합니다.
                float width = img.sprite.bounds.size.x * (mSourceNumber.Value.Length - 1 - i) * 0.3f;

                //pos 세팅
                float x = -width + mBaseX;
                float y = 0f;
                float z = 0f;
                // Example: for "123" with a sprite width of 50, '1' (i = 0) is shifted by 50 * 2 *
                // 0.3 = 30, so x = 36 - 30 = 6 with the default mBaseX; '3' stays at 36.
                img.transform.localPosition = new UnityEngine.Vector3(x, y, z);
            }
        });
    }
}
