// Delegates of the game's events

// Event without parameters (quests updated, coins bought, entity added)
public delegate void CallbackVoid();

// Player items changed
public delegate void PlayerItemsHandler();

// Player experience or level changed
public delegate void PlayerHandler();

// Item added, bought or crafted: its type name and count
public delegate void PlayerItemBuyHandler(string name, int count);

// Quest can be completed: its type name
public delegate void PlayerQuestUpdateHandler(string questName);
