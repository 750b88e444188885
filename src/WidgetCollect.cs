/*
 * Drives a collect widget for a time-gated currency bonus by showing exactly one of its info, max,
 * no-connection, ready or timer panels (the max state also leaves info visible). refresh is the
 * hub: enabling, login, network changes, a collect and the end of each coroutine all lead back to
 * it. It reads the remaining time and CanCollect from PlayerResourceCurrencyLimited, plus the
 * Google Play Games proxy and network state, to pick a state. While loading or counting down, a
 * coroutine owns the panels until it hands off to refresh or a show method.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

public class WidgetCollect : MonoBehaviour {
    [SerializeField]
    private GameObject m_display_info;
    [SerializeField]
    private GameObject m_display_max;
    [SerializeField]
    private GameObject m_display_no_connection;
    [SerializeField]
    private GameObject m_display_ready;
    [SerializeField]
    private GameObject m_display_timer;
    [SerializeField]
    private UILabel m_label_amount;
    [SerializeField]
    private UILabel m_label_info_amount;
    [SerializeField]
    private UILabel m_label_timer;
    
    /// <summary>
    /// The handlers are added in Awake and removed in OnDestroy, so they stay attached while the
    /// object is disabled; refresh ignores calls made while the object is inactive.
    /// </summary>
    private void Awake(){
        Main.on_login_event += new Action(this.on_login_listener);
        NetworkStateManager.OnConnectedEvent += new Action<bool>(this.on_network_connected_listener);
    }
    /// <summary>
    /// Flyoffs appear only when collect reports success, but refresh is scheduled with zero delay
    /// in either case so the panel reflects the new state.
    /// </summary>
    public void collect() {
        if(PlayerResourceCurrencyLimited.Instance.collect())
            MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffScreenCurrencyLimited>(PlayerResourceCurrencyLimited.Instance.CollectAmount, 0f, this.transform, true);
        GameHelper.wait_to_call(this, new Action(this.refresh), 0f, false);
    }
    /// <summary>
    /// Shows the timer panel with the connecting label, polls every half second until no
    /// transaction or file load is pending, then hands back to refresh.
    /// </summary>
    private IEnumerator connecting_coroutine() {
        NGUITools.SetActive(this.m_display_info, false);
        NGUITools.SetActive(this.m_display_max, false);
        NGUITools.SetActive(this.m_display_ready, false);
        NGUITools.SetActive(this.m_display_timer, true);
        NGUITools.SetActive(this.m_display_no_connection, false);
        this.m_label_timer.text = StringDefinitions.LABEL_CONNECTING;
        while (GooglePlayGamesProxy.Instance.IsTransactionPending || GooglePlayGamesProxy.Instance.IsLoadingFile)
            yield return new UnityEngine.WaitForSeconds(0.5f);
        this.refresh();
    }
    private void on_login_listener() {
        this.refresh();
    }
    public  void on_max_click() {
        // Explains that collecting is blocked at MaxAmount. English gets the English popup and any
        // other language gets the Chinese one.
        if(LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("Coins", string.Format("You cannot collect your Bonus until you have less than {0} Coins.", (object)PlayerResourceCurrencyLimited.Instance.MaxAmount));
        else
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("金 币", string.Format("你不能收集你的奖金，直到你的金币少于{0}。", (object)PlayerResourceCurrencyLimited.Instance.MaxAmount));
    }
    private void on_network_connected_listener(bool is_connected) {
        this.refresh();
    }
    private void OnDestroy() {
        // Removing a fresh delegate instance works because delegate equality compares target and
        // method.
        Main.on_login_event -= new Action(this.on_login_listener);
        NetworkStateManager.OnConnectedEvent -= new Action<bool>(this.on_network_connected_listener);
    }
    private void OnEnable() {
        this.refresh();
    }
    public void refresh() {
        if((UnityEngine.Object)this.gameObject == (UnityEngine.Object)null || !this.gameObject.activeInHierarchy)
            return;
        // Stopping first keeps at most one connecting or timer coroutine alive, since each refresh
        // may start another.
        this.StopAllCoroutines();
        if(GooglePlayGamesProxy.Instance.IsPendingInitialLoad) {
            this.StartCoroutine(this.connecting_coroutine());
        } else {
            // For example, zero time left with CanCollect shows ready, and without it shows max.
            // With 90 seconds left, a missing login date or connection shows no connection;
            // otherwise the countdown starts.
            if(PlayerResourceCurrencyLimited.Instance.TimeRemaining.TotalSeconds <= 0.0) {
                if(PlayerResourceCurrencyLimited.Instance.CanCollect)
                    this.show_ready();
                else
                    this.show_at_max();
            } else if(!NetworkTime.IsLoginDateSet || !NetworkStateManager.isConnected)
                this.show_no_connection();
            else
                this.StartCoroutine(this.timer_coroutine());
        }
    }
    private void show_at_max() {
        // With zero arguments show_info displays CollectAmount and hides every other panel, so max
        // must be enabled after it.
        this.show_info(0, 0);
        NGUITools.SetActive(this.m_display_max, true);
    }
    /// <summary>
    /// A bonus of 100 with target 250 counts the label up. A target at or below current shows
    /// current as is. The count-up runs on the label, so this widget's StopAllCoroutines does not
    /// stop it.
    /// </summary>
    public void show_info(int current_bonus = 0, int target_bonus = 0) {
        NGUITools.SetActive(this.m_display_info, true);
        NGUITools.SetActive(this.m_display_max, false);
        NGUITools.SetActive(this.m_display_ready, false);
        NGUITools.SetActive(this.m_display_timer, false);
        NGUITools.SetActive(this.m_display_no_connection, false);

        if(current_bonus == 0)
            this.m_label_info_amount.text = PlayerResourceCurrencyLimited.Instance.CollectAmount.ToString("N0");
        else {
            if(target_bonus > current_bonus)
                this.m_label_info_amount.StartCoroutine(UIHelper.incrememnt_text(this.m_label_info_amount, current_bonus, target_bonus, null, 0.1f));
            else
                this.m_label_info_amount.text = current_bonus.ToString("N0");
        }
    }
    private void show_no_connection() {
        NGUITools.SetActive(this.m_display_info, false);
        NGUITools.SetActive(this.m_display_max, false);
        NGUITools.SetActive(this.m_display_ready, false);
        NGUITools.SetActive(this.m_display_timer, false);
        NGUITools.SetActive(this.m_display_no_connection, true);
        this.m_display_no_connection.animation.Play();
    }
    private void show_ready() {
        NGUITools.SetActive(this.m_display_info, false);
        NGUITools.SetActive(this.m_display_max, false);
        NGUITools.SetActive(this.m_display_timer, false);
        NGUITools.SetActive(this.m_display_ready, true);
        NGUITools.SetActive(this.m_display_no_connection, false);
        this.m_display_ready.animation.Play();
        this.m_label_amount.text = PlayerResourceCurrencyLimited.Instance.CollectAmount.ToString("N0");
    }
    private IEnumerator timer_coroutine() {
        NGUITools.SetActive(this.m_display_info, false);
        NGUITools.SetActive(this.m_display_max, false);
        // refresh starts this only with time left, so the timer panel is normally the one shown
        // here.
        NGUITools.SetActive(this.m_display_ready, (PlayerResourceCurrencyLimited.Instance.TimeRemaining.TotalSeconds == 0.0));
        NGUITools.SetActive(this.m_display_timer, (PlayerResourceCurrencyLimited.Instance.TimeRemaining.TotalSeconds > 0.0));
        NGUITools.SetActive(this.m_display_no_connection, false);
        while((PlayerResourceCurrencyLimited.Instance.TimeRemaining.TotalSeconds > 0.0)) {
            string time_left = StringDefinitions.build_timer(PlayerResourceCurrencyLimited.Instance.TimeRemaining);
            // Falls back to the connecting label when build_timer returns nothing.
            if(String.IsNullOrEmpty(time_left))
                time_left = StringDefinitions.LABEL_CONNECTING;
            this.m_label_timer.text = time_left;
            yield return new WaitForSeconds(UIManager.TIMER_POLL_RATE);
        }
        while(PlayerResourceCurrencyLimited.Instance.TimeRemaining.TotalSeconds > 0.0)
            yield return new WaitForFixedUpdate();
        // Once the countdown ends, the choice matches refresh's zero-time branch.
        if(PlayerResourceCurrencyLimited.Instance.CanCollect)
            this.show_ready();
        else
            this.show_at_max();
    }
}
