/*
 * Drives a reveal animation for newly unlocked animals and items. As this object moves right
 * across gameContent, Update spawns one prefab per unlocked entry and a smoke puff at evenly
 * spaced x positions. Start loads the sprites from newItemController's animal and item lists and
 * splits the content width into steps. createNextItem uses indexItem both as the step counter and
 * as the 1-based sprite index. OnClick fires the listeners added through addOnAnimationEnd, clears
 * both lists and destroys the content, and OnDestroy switches the music back to the game scene
 * sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class carMove : MonoBehaviour
{
    private GameObject car;
    private float whidhtSceen;
    [SerializeField] RectTransform gameContent;
    [SerializeField] GameObject newItemContentPrefab;
    [SerializeField] float marginBottom;
    [SerializeField] GameObject smokePrefab;

    [SerializeField] float speedRotate;
    [SerializeField] string newItemSoundPath;
    [SerializeField] public Button okBtn;

    private event Action moveCarEnd;

    AudioSource audio;

    public List<Sprite> spriteItemAndAnimal;

    float stepCreateNewItem;
    int indexItem = 1;
    int indexSmoke = 1;
    Vector2 offsetSmoke;
    bool stopAnimation = false;

    void Start()
    {
        if (!MusicSoundController.current.isSoundOn())
        {
            GetComponent<AudioSource>().enabled = false;
        }

        MusicSoundController.current.PlayGameBackgroundMusic(MusicSoundController.current.newItemAndAnimalAnimBg);

         spriteItemAndAnimal = new List<Sprite>();
        // Animals are added before items, so sprite indices from 0 to animalCount-1 are animals
        // and the items follow.
        spriteItemAndAnimal.AddRange(newItemController.instance().getAnimal().Select<allItemsAndAnimals.animals, Sprite>(x => Resources.Load<Sprite>(Path.Combine(x.pathFolder, x.happyName))));
        spriteItemAndAnimal.AddRange(newItemController.instance().getItem().Select<allItemsAndAnimals.items, Sprite>(x => Resources.Load<Sprite>(x.pathImg)));

        indexItem = 1;
        indexSmoke = 1;
        audio = this.gameObject.GetComponent<AudioSource>();
        MusicSoundController.current.Pause();
        whidhtSceen = gameContent.rect.size.x;
        car = this.gameObject;
        // The extra step leaves room after the last entry. For example, a width of 900 with 2
        // animals and 1 item gives 225, so entries appear once x passes 225, 450 and 675.
        stepCreateNewItem = whidhtSceen / (newItemController.instance().getAnimal().Count + newItemController.instance().getItem().Count + 1);
    }

    public void StartAnimation()
    {

    }

   public void EndAnimation()
    {
        this.gameObject.GetComponent<AudioSource>().Stop();
    }

    void createNextItem()
    {
        // After the last entry indexItem stops growing, so later frames only repeat this check.
        if (indexItem <= newItemController.instance().getAnimal().Count + newItemController.instance().getItem().Count)
        {
            GameObject item = Instantiate(newItemContentPrefab);
            item.transform.SetParent(gameContent, false);
            // The prefab must contain at least two Image components, and the second one found
            // shows the sprite.
            Image img = item.GetComponentsInChildren<Image>()[1];
            img.sprite = spriteItemAndAnimal[indexItem - 1];
            img.SetNativeSize();
            Vector2 posCustItem = car.transform.localPosition;
            // Even-numbered entries are lowered by marginBottom, so consecutive entries alternate
            // between two rows.
            if (indexItem % 2 == 0)
            {
                posCustItem = new Vector2(posCustItem.x, posCustItem.y - marginBottom);
            }
            item.transform.localPosition = posCustItem;
            indexItem++;
            audio.PlayOneShot(Resources.Load<AudioClip>(newItemSoundPath));
        }
    }

    public void addOnAnimationEnd(Action proc)
    {
        moveCarEnd += proc;
    }

    void onAnimationEnd()
    {if (moveCarEnd != null)
        {
            moveCarEnd();
        }
    }

    public void addSmoke()
    {
        GameObject item = Instantiate(smokePrefab);
        item.transform.SetParent(gameContent, false);
        item.transform.localPosition = new Vector2(car.transform.localPosition.x - offsetSmoke.x, car.transform.localPosition.y + offsetSmoke.y);
        indexSmoke++;
    }

   public void OnClick()
    {
        // The listeners run before the lists are cleared, so they can still read the new animals
        // and items.
        onAnimationEnd();
        newItemController.instance().getAnimal().Clear();
        newItemController.instance().getItem().Clear();
        Destroy(gameContent.gameObject);
    }

    IEnumerator wait(float second, Action proc)
    {
        yield return new WaitForSeconds(second);
        proc();
    }

     void OnDestroy()
    {
        MusicSoundController.current.StartCileSound(new string[] { MusicSoundController.current.GameSceneSound1, MusicSoundController.current.GameSceneSound2 });
    }

    void Update()
    {
        // At most one entry is created per frame. If the car skips several steps at once, the rest
        // follow on later frames.
        if (car.transform.localPosition.x > stepCreateNewItem * indexItem)
        {
            createNextItem();
        }
        // indexSmoke grows in addSmoke, so puffs appear once per step, with the same spacing as
        // the entries.
        if(car.transform.localPosition.x > stepCreateNewItem*indexSmoke)
        {
            addSmoke();
        }
        //Если движение по х прошло первый шаг то показываем кнопку
        if (car.transform.localPosition.x > stepCreateNewItem && !stopAnimation)
        {
            stopAnimation = true;
            okBtn.gameObject.SetActive(true);
        }
    }
}
