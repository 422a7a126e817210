/*
 * Sets up and drives the animal in a mopping game. Start finds the child HouseAnimal, attaches the
 * scene's mop to its right-hand point, shows the shadow matching its type and moves the stain
 * painting to the mop's point. That order is needed because the mop needs the animal and the
 * painting needs the mop point. Drag start and end switch both animal and mop between rightward
 * and idle clips. OnDrag draws on the stain at the mop point and keeps the mopping sound playing,
 * while LateUpdate keeps the shadow under the animal.
 */
using UnityEngine;
using MiniGames;

public class MoppingAnimalScript : DispatchingMonoBehaviour {

    private Painting3D     stain;
    private Vector3        initialPosition;
    private Transform      drawpoint;
    private MopScript      mop;
    private HouseAnimal    houseAnimal;
    private AudioSource    moppingSound;
    private Transform      shadow;

    void Start()
    {
        SetAnimal();
        SetMop();
        InitShadow();
        stain = UnityObjectHelper.FindObjectByType<Painting3D>();
        stain.MoveTo(drawpoint.position);
        // The legacy audio shortcut returns the AudioSource on the object named MoppingSound.
        moppingSound = GameObject.Find("MoppingSound").audio;
    }

    private void SetAnimal()
    {
        houseAnimal = GetComponentInChildren<HouseAnimal>();
        houseAnimal.AddEventListener(gameObject);
        houseAnimal.PlayAnimation("mop_idle");
        transform.eulerAngles = new Vector3(0,120,320);
    }

    private void SetMop()
    {
        mop = UnityObjectHelper.FindObjectByType<MopScript>();
        drawpoint= mop.mopPoint;
        mop.transform.parent = houseAnimal.GetHandMoppinhPointRight();
        // Zeroed local position and rotation seat the mop exactly on the hand point.
        mop.transform.localPosition = Vector3.zero;
        mop.transform.localRotation = Quaternion.identity;
        PlayMopIdle(houseAnimal.animalType);
    }

    private void InitShadow()
    {
        // Animal types not listed here leave shadow unset, and SetShadow is then skipped.
        if (houseAnimal.animalType.Equals (AnimalType.Elephant)) {
            shadow = GameObject.Find("ElephantShadow").transform;
        } else if (houseAnimal.animalType.Equals (AnimalType.ElephantFemale)) {
            shadow = GameObject.Find("ElephantFMShadow").transform;
        } else if (houseAnimal.animalType.Equals (AnimalType.Monkey)) {
            shadow = GameObject.Find("MonkeyShadow").transform;
        } else if (houseAnimal.animalType.Equals (AnimalType.Pig)) {
            shadow = GameObject.Find("PigShadow").transform;
        } else if (houseAnimal.animalType.Equals (AnimalType.Raccoon)) {
            shadow = GameObject.Find ("RacoonShadow").transform;
        } 

        if(shadow != null)
        {
            SetShadow(shadow);
        }
    }

    private void SetShadow(Transform shadowTransform)
    {
        MeshRenderer mr = shadowTransform.GetComponentInChildren<MeshRenderer>();
        mr.enabled = true;
    }

    void LateUpdate ()
    {
        // Only x and y follow the animal. Running in LateUpdate means it uses the position after
        // this frame's Update calls.
        shadow.position = Vector3Helper.ModifyXY(shadow.position, transform.position.x, transform.position.y);
    }

    public void OnDragStart ()
    {
        houseAnimal.CrossFadeAnimation("mop_rightward");
        PlayMopRight(houseAnimal.animalType);
    }

    public void OnDragEnd ()
    {
        houseAnimal.CrossFadeAnimation("mop_idle");
        PlayMopIdle(houseAnimal.animalType);
        if (moppingSound.isPlaying ) {
            moppingSound.Stop();
        }
    }

    private void OnDrag ()
    {
        if (stain != null)
            stain.LineTo(drawpoint.position);

        // The sound plays only when silent, so continuous dragging does not restart the clip;
        // OnDragEnd stops it.
        if (!moppingSound.isPlaying) {
            moppingSound.Play();
        }
    }

    private void PlayMopRight(AnimalType type)
    {
        // The mop is looked up again on every call. There is one clip per animal type, and other
        // types play nothing.
        Animation animation = UnityObjectHelper.FindObjectByType<MopScript>().GetComponentInChildren<Animation>();
        if (type.Equals (AnimalType.Monkey)) {
            animation.Play ("monkey_right");
        }
        if (type.Equals (AnimalType.Pig)) {
            animation.Play ("pig_right");
        }
        if (type.Equals (AnimalType.Raccoon)) {
            animation.Play ("raccoon_right");
        }
        if (type.Equals (AnimalType.Elephant)) {
            animation.Play ("elephant_right");
        }
        if (type.Equals (AnimalType.ElephantFemale)) {
            animation.Play ("elephant_female_right");
        }
    }

    private void PlayMopIdle(AnimalType type)
    {  
        Animation animation = UnityObjectHelper.FindObjectByType<MopScript>().GetComponentInChildren<Animation>();

        if (type.Equals (AnimalType.Monkey)) {             
            animation.Play ("monkey_idle");
        }
        if (type.Equals (AnimalType.Pig)) {
            animation.Play ("pig_idle");
        }
        if (type.Equals (AnimalType.Raccoon)) {
            animation.Play ("raccoon_idle");
        }

        if (type.Equals (AnimalType.Elephant)) {
            animation.Play ("elephant_idle");
        }
        if (type.Equals (AnimalType.ElephantFemale)) {
            animation.Play ("elephant_female_idle");
        }    
    }
}
