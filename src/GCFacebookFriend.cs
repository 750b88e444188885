/*
 * Builds one friend record from a Hashtable of user fields: the constructor hands the table to
 * load_user, which fills Id, Name and PictureURL. Callers may then attach a WWW loader and assign
 * Picture, whose setter raises on_picture_updated_event with the new texture. The retry properties
 * are plain storage with no logic here.
 */
using UnityEngine;
using System.Collections;
using System;

public class GCFacebookFriend
{
    protected const string DATA_KEY = "data";
    public const string DEFAULT_USER_NAME = "Unknown User";
    protected const string ID_KEY = "id";
    protected const string NAME_KEY = "name";
    protected const string PIC_KEY = "pic";
    protected const string PIC_SQUARE_KEY = "pic_square";
    protected const string PICTURE_KEY = "picture";
    protected const string UID_KEY = "uid";
    protected const string URL_KEY = "url";

    public GCFacebookFriend(Hashtable user)
    {
        load_user(user);
    }

    public event Action<Texture2D> on_picture_updated_event;

    public void load_user(Hashtable user)
    {
        // A null table changes nothing, so earlier values stay as they were.
        if (user != null)
        {
            if (user.ContainsKey(ID_KEY)) Id = user[ID_KEY] as string;
            // "uid" is read after "id", so when both keys exist the uid value wins; a non-string
            // value becomes null through the as cast.
            if (user.ContainsKey(UID_KEY)) Id = user[UID_KEY] as string;

            // A missing name key gives DEFAULT_USER_NAME, but a key holding a non-string value
            // gives null.
            if (user.ContainsKey(NAME_KEY)) Name = user[NAME_KEY] as string;
            else Name = DEFAULT_USER_NAME;
            string pictureURL = string.Empty;

            if (user.ContainsKey(PIC_KEY)) pictureURL = user[PIC_KEY] as string;
            if (user.ContainsKey(PIC_SQUARE_KEY)) pictureURL = user[PIC_SQUARE_KEY] as string;
            // "picture" is checked last. A string value replaces any pic or pic_square URL, and a
            // nested table supplies data.url, for example {picture: {data: {url: u}}} yields u.
            if (user.ContainsKey(PICTURE_KEY))
            {
                Hashtable picture = user[PICTURE_KEY] as Hashtable;
                if (picture == null) pictureURL = user[PICTURE_KEY] as string;
                else
                {
                    if (picture != null)
                    {
                        if (picture.ContainsKey(DATA_KEY))
                        {
                            picture = picture[DATA_KEY] as Hashtable;
                            if (picture != null)
                            {
                                if (picture.ContainsKey(URL_KEY)) pictureURL = picture[URL_KEY] as string;
                            }
                        }
                    }
                }
            }
            // A null or empty URL leaves PictureURL at its previous value, so reloading a user
            // without a picture keeps the old URL.
            if (!String.IsNullOrEmpty(pictureURL)) PictureURL = pictureURL;

        }
    }

    public override string ToString()
    {
        return string.Format("[GCFacebookFriend: Id={0}, Name={1}, PictureURL={2}, PictureRetryCount={3}, Loader={4}, Retries={5}, Picture={6}]", Id, Name, PictureURL, PictureRetryCount, Loader, Retries, Picture);
    }

    public string Id { get; protected set; }

    public WWW Loader { get; set; }

    public string Name { get; protected set; }

    private Texture2D m_picture;
    public Texture2D Picture
    {
        get { return m_picture; }
        set
        {
            m_picture = value;
            // Every assignment raises the event, null included, passing the stored texture.
            if (on_picture_updated_event != null) on_picture_updated_event(m_picture);
        }
    }

    public bool PictureRetryCount { get; set; }

    public string PictureURL { get; protected set; }

    public int Retries { get; set; }
}
