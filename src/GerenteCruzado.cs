using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GerenteCruzado : MonoBehaviour
{
		Sprite sprite;
		[System.NonSerialized]
		public bool inView;
		public string ADV_URL_PART;

		public static GerenteCruzado instance;
		public Image image;
		public GameObject parent;
		string url;
		Texture2D adImage;
		[System.NonSerialized]
		public bool isShown;
		public RawImage miniIcon;
		public Text iconText;
		public GameObject iconParentForDisable;

		void Awake ()
		{
				instance = this;
				inView = false;
				isShown = false;
				if (iconParentForDisable != null) {
						iconParentForDisable.SetActive (false);
				}
		}

		IEnumerator Start ()
		{
				//for android:
				String platform = "ios";
				#if UNITY_ANDROID
				platform = "android";
				#endif
				WWW www = new WWW (Uri.EscapeUriString (ADV_URL_PART + platform));

				yield return www;

				if (string.IsNullOrEmpty (www.error)) {
			
						AdData adData;
						try {
								adData = JsonUtility.FromJson<AdData> (www.text);
						} catch (Exception) {
								yield break;
						}
						if (string.IsNullOrEmpty (adData.yayinDurum) || adData.yayinDurum.ToLower () == "false") {
								//yayindurum false ise yayin durduruldu, dönmesin
								isShown = true;
								yield break;
						}
			
						if (!string.IsNullOrEmpty (adData.banner)) {
								WWW picture = new WWW (Uri.EscapeUriString ("http://ads.example/upload/reklamlar/" + adData.banner));
					
								yield return picture;
					
								if (string.IsNullOrEmpty (picture.error) && picture.texture != null) {
										adImage = picture.texture;
					
								}
						} else {
								isShown = true;
						}
			
						if (!string.IsNullOrEmpty (adData.url)) {
								url = adData.url;
								if (GameController.gameState == GameState.Menu) {
										//bu sırada hala menudeyse baslattigimiz adi showla
										ShowAd (adImage, url);
								}
						} else {
								isShown = true;
						}
			
						if (!string.IsNullOrEmpty (adData.icon)) {
				
								WWW picture = new WWW (Uri.EscapeUriString ("http://ads.example/upload/reklamlar/" + adData.icon));
					
								yield return picture;
					
								if (string.IsNullOrEmpty (picture.error) && picture.texture != null) {
										if (miniIcon != null) {
												miniIcon.texture = picture.texture;
												miniIcon.GetComponent<Button> ().onClick.AddListener (() => {
														//reklam acilir
														Application.OpenURL (url);
												});

												iconText.text = "Play " + adData.yazi;

												miniIcon.gameObject.SetActive (true);

												iconParentForDisable.SetActive (true);
												iconText.gameObject.SetActive (true);
										}
								}
						} else {
								isShown = true;
								yield break;
						}
				} else {
						isShown = true;
				}
		}

		public void ShowAd ()
		{
				ShowAd (adImage, url);
		}

		public void ShowAd (Texture2D picture, string url)
		{
				if (picture == null) {
						return;
				}
				isShown = true;
				if (sprite != null) {
						Destroy (sprite);
				}
				sprite = Sprite.Create (picture, new Rect (0f, 0f, picture.width, picture.height), new Vector2 (0.5f, 0.5f));
				image.sprite = sprite;
				inView = true;

				image.GetComponent<Button> ().onClick.RemoveAllListeners ();
				image.GetComponent<Button> ().onClick.AddListener (() => {
						//reklam acilir
						inView = false;
						parent.SetActive (false);
						Application.OpenURL (url);
				});

				parent.SetActive (true);

				float pictureWidth, pictureHeight;
				float scroolWidth, scroolHeight;

				pictureWidth = image.sprite.rect.width;
				pictureHeight = image.sprite.rect.height;

				double picRatio = pictureWidth / pictureHeight;

				scroolWidth = image.GetComponent<RectTransform> ().rect.width;
				scroolHeight = image.GetComponent<RectTransform> ().rect.height;

				double calculatedResult = scroolHeight * picRatio;

				//esitlerin ikisini de dene
				//bunların icine ya balık sığsın yada balık küçülsün (resim)

				if (calculatedResult <= scroolWidth) {
						ResizeRect ((float)calculatedResult, scroolHeight);
				} else {
						double result = (scroolWidth / picRatio);

						ResizeRect (scroolWidth, (float)result);
				}
		}



		void ResizeRect (float width, float height)
		{
				image.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);
		}

		public void CloseAd ()
		{
				inView = false;
				parent.SetActive (false);
		}
}

[System.Serializable]
public class AdData
{
		public int id;
		public string url;
		public string banner;
		public string yayinDurum;
		public string icon;
		public string oyunadi;
		public string yazi;
}
