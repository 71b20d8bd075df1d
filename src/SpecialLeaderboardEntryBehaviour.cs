/*
 * Fills one leaderboard row from a SpecialLeaderboardRecord: name, rank, a time-or-distance score,
 * a highlight for the local player, and a picture loaded later by callback. SetData is the entry
 * point, and it resets the picture to the default first, so a reused row does not show the
 * previous player's image while the new one loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialLeaderboardEntryBehaviour : MonoBehaviour
{
    [SerializeField] private Sprite _defaultPlayerImage;
    [SerializeField] private Image _highlightImage;
    [SerializeField] private Text _positionText;
    [SerializeField] private Image _pictureImage;
    [SerializeField] private Text _nameText;
    [SerializeField] private Text _score;

    private SpecialLeaderboardRecord _data;

    public void SetData( SpecialLeaderboardRecord data )
    {
        // Clearing first means that after a null record, any late picture callback falls back to
        // the default image.
        _data = null;
        if ( data == null )
            return;

        _data = data;
        SetDefaultImage();
        SetName( data.Name );
        SetScore();
        SetPosition( data.Rank );
        SetPicture( data.Picture, data.FBID );
        ShowHighlight( data.IsMe );
    }

    private void SetDefaultImage()
    {
        _pictureImage.sprite = _defaultPlayerImage;
    }

    private void ShowHighlight( bool show )
    {
        _highlightImage.enabled = show;
    }

    private void SetPosition( int position )
    {
        _positionText.text = position.ToString();
    }

    private void SetScore()
    {
        if ( _data == null )
            return;

        // A Time of -1 means no time, so distance is shown instead; a Time of 12.5 shows "12.50s".
        if ( _data.Time != -1 )
            SetTime();
        else
            SetDistance();
    }

    private void SetTime()
    {
        _score.text = _data.Time.ToString( "F2" ) + "s";
    }

    private void SetDistance()
    {
        var distance = _data.Distance;
        // Distance is rounded to whole metres, so 41.6 becomes 42.
        var distanceText = string.Format( Lang.Get( "{0}m" ), Mathf.RoundToInt( distance ) );
        _score.text = distanceText;
    }

    private void SetName( string name )
    {
        _nameText.text = name;
    }

    private void SetPicture( string url, string fbid )
    {
        // The callback receives an fbid, which SetLoadedImage compares against the current record.
        MultiplayerManager.GetPictureWithCallback( fbid, SetLoadedImage );
    }

    /// <summary>
    /// Picture loads finish later; if this entry now shows another player or none, the default
    /// image is kept instead.
    /// </summary>
    private void SetLoadedImage( string compareFbid, Sprite image )
    {
        if ( _data != null && _data.FBID == compareFbid )
            _pictureImage.sprite = image;
        else
            SetDefaultImage();
    }
}
